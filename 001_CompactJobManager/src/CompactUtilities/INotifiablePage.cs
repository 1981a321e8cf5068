/*
 * Exposes notification title, count and content alongside the Xamarin.Forms Page itself.
 */
using Xamarin.Forms;

namespace CompactUtilities
{
    public interface INotifiablePage
    {
        string NotificationTitle { get; }
        int NotificationNumber { get; }
        string NotificationContent { get; }
        Page GetPage();
    }
}
