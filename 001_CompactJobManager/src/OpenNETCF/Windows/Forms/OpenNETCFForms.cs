using System;

namespace OpenNETCF.Windows.Forms
{
    public delegate void DrawItemEventHandler(object sender, DrawItemEventArgs e);

    public enum DrawMode
    {
        Normal,
        OwnerDrawFixed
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
