/*
 * Minimal System.Drawing alignment and font style enums under the framework namespace names.
 */
namespace System.Drawing
{
    public enum ContentAlignment
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4
    }

    public enum FontStyle
    {
        Bold,
        Regular,
        Underline,
        Italic
    }
}
