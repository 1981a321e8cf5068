/*
 * Supplies Forms-style types on Xamarin: a draw-item event carrying only an index, a
 * System.Drawing to Xamarin.Forms colour conversion, and an invocation contract.
 */
using System;

namespace OpenNETCF.Windows.Forms
{
    public delegate void DrawItemEventHandler(object sender, DrawItemEventArgs e);

    public enum DrawMode
    {
        Normal,
        OwnerDrawFixed
    }

    public class DrawItemEventArgs : EventArgs
    {
        public DrawItemEventArgs(int index) { Index = index; }
        public int Index { get; private set; }
    }

    internal static class FormsColor
    {
        /// <summary>
        /// Byte channels bind to the int overload of FromRgba, which takes 0 to 255, so alpha 255
        /// stays opaque.
        /// </summary>
        internal static Xamarin.Forms.Color ToFormsColor(this System.Drawing.Color c) { return Xamarin.Forms.Color.FromRgba(c.R, c.G, c.B, c.A); }
    }

    /// <summary>
    /// Interface permettant d'appeler des fonctions en non bloquant (par exemple en askyncInvoke)
    /// </summary>
    public interface IInvokable
    {
        object Invoke(Delegate method, params object[] args);
        bool InvokeRequired { get; }
    }
}
