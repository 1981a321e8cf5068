using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using CompactLogManager;
using OpenNETCF.Windows.Forms;
using XPFCore;

namespace CompactUtilities
{
    /// <summary>
    /// Méthode appelée via DalayedInvoker
    /// </summary>
    /// <param name="parameters"></param>
    public delegate void MethodCallInvoker(object parameters);

    /// <summary>
    /// Delegate pour l'implémentation d'un delayed invoke sur un formulaire
    /// </summary>
    public delegate DialogResult ConfirmFormCallInvoker(object parameters);
    /// <summary>
    /// Generic event handler that returns a DialogResult, so the raiser can read the user's choice.
    /// </summary>
    public delegate DialogResult EventHandlerDialogResult<TEventArgs>(object sender, TEventArgs e);
}
