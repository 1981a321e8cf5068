/*
 * Extends the module view with forward, back and cancel buttons, a browser, and settable title,
 * time and timer strings.
 */
using CrossPlatformModule.Controls;
using CrossPlatformModule.Core;

namespace CrossPlatformModule.Modules
{
    public interface IXslModuleView : XPFModuleViewBase
    {
        IButton bFwd { get; }
        IButton bBack { get; }
        IButton bCancel { get; }
        IWebBrowser wbBrowser { get; }
        string Title { get; set; }
        string Time { get; set; }
        string Timer { get; set; }
    }
}
