/*
 * Gives each module view a Panel: SetView sets the panel's content, and
 * RegisterTranslatableControls adds controls to its Controls collection.
 */
using System.Windows.Forms;

namespace XPFAndroidModules
{
    public class ModuleViewBase
    {
		public readonly Panel Panel = new Panel();

		protected void SetView(Xamarin.Forms.View view)
		{
			Panel.Content = view;
		}
		
		protected void RegisterTranslatableControls(params ITranslatableControl[] controls)
        {
			foreach (var c in controls)
				Panel.Controls.Add(c);
        }
    }
}
