/*
 * Declares four void callbacks. Three take a ConfirmFormElement, one of which also takes a
 * DialogResult, and one takes nothing.
 */
using System.Windows.Forms;

namespace CompactFormManager
{
    #region Public delegate description
	public delegate void ConfirmFormNotShownEventHandler();

	public delegate void HideConfirmFormElementEventHandler(ConfirmFormElement cfe);

	public delegate void SetDialogResultEventHandler(ConfirmFormElement cfe, DialogResult dr);

	public delegate void ShowConfirmFormElementEventHandler(ConfirmFormElement cfe);
    #endregion
}
