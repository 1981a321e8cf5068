using Xamarin.Forms;

namespace CompactUtilities
{
    /// <summary>
    /// Content page that carries the notification shown while it waits for the user.
    /// </summary>
    public class NotifiableContentPage : ContentPage, INotifiablePage
    {
        public string NotificationTitle { get; set; }
        public int NotificationNumber { get; set; }
        public string NotificationContent { get; set; }

        public Page GetPage()
        {
            return this;
        }
    }
}
