/*
 * Defines WinForms-named enums, delegates and control contracts under System.Windows.Forms, each
 * with a reduced member set.
 */
namespace System.Windows.Forms
{
    public enum AutoScaleMode
    {
        Dpi,
        None
    }

    /// <summary>
    /// None is 0, so an unset DialogResult reads as None.
    /// </summary>
    public enum DialogResult
    {
        None,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No
    }

    public delegate void DialogResultEventHandler(object sender, DialogResultEventArgs e);

    public enum FormBorderStyle
    {
        None,
        FixedSingle,
        Fixed3D,
        FixedDialog,
        Sizable,
        FixedToolWindow,
        SizableToolWindow
    }

    public enum FormWindowState
    {
        /// <summary>
        /// Maximized is 2 and 1 is skipped, so casting 1 to FormWindowState gives an unnamed value.
        /// </summary>
        Normal = 0,
        Maximized = 2
    }

    public enum HorizontalAlignment
    {
        Left,
        Right,
        Center
    }

    public interface IControlList
    {
        ControlCollection Controls { get; }
    }

    /// <summary>
    /// Name is read-only and Text is write-only, so translation code can set a control's text by
    /// name but cannot read it back.
    /// </summary>
    public interface ITranslatableControl
    {
        string Name { get; }
        string Text { set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public enum PictureBoxSizeMode
    {
        StretchImage,
        Normal
    }

    public enum ScrollBars
    {
        Vertical,
        Horizontal,
        None
    }

    public delegate void WebBrowserDocumentCompletedEventHandler(object sender, CompactUtilities.WebBrowserDocumentCompletedEventArgs e);
}
