namespace OpenNETCF.Windows.Forms
{
    /// <summary>
    /// OpenNETCF's button; only what the project's Button already does is used (text, colours, Click).
    /// </summary>
    public class Button2 : System.Windows.Forms.Button
    {
    }
}
