/*
 * Pop-up that shows each message as a Xamarin.Forms alert on the page given at construction.
 */
using Xamarin.Forms;
using XPFCore.PopUp;

namespace XPFCore.Droid.Forms.PopUp
{
  public class XPFDialogBox : IPopUp
  {
    private readonly Page page;
    public XPFDialogBox(Page p)
    {
      page = p;
    }
    void IPopUp.ShowPopUp(string msg, PopUpType type)
    {
      page.DisplayAlert("Alert", msg,"Ok");
    }
  }
}
