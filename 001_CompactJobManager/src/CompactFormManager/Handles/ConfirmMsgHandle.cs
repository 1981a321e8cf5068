/*
 * Lets a caller confirm or cancel an OK-type confirm message after it has been shown. The handle
 * starts empty, is bound once to a ConfirmFormElement, and drops its reference when that element
 * reports a dialog result. Confirm and Cancel push OK or Cancel to the element on the main thread,
 * all under one lock.
 */
using System;

namespace CompactFormManager.Handles
{
    public class ConfirmMsgHandle
    {
        private ConfirmFormElement _cfe;
        private object _cfeLock = new object();
        /// <summary>
        /// Stays true after _cfe is cleared, which separates "never bound" (an exception) from
        /// "already answered" (a debug log only).
        /// </summary>
        private bool _cfeSet = false;

        internal ConfirmMsgHandle()
        {
        }

        internal void SetConfirmFormElement(ConfirmFormElement cfe)
        {
            lock (_cfeLock)
            {
                if (_cfe != null)
                {
                    throw new ApplicationException("Cannot set form element because handle already pointing to instance of type " + _cfe.Type);
                }
                // A non-OK element is logged and left unbound, so _cfeSet stays false and a later
                // Confirm or Cancel throws.
                if (cfe.Type != ConfirmForm.ConfirmType.OK)
                {
                    CompactLogManager.Logger.Error("ConfirmMsgHandle - SetConfirmFormElement : given element is of type " + cfe.Type + "\r\nStack: " + Environment.StackTrace);
                    return;
                }

                _cfe = cfe;
                _cfeSet = true;
                //to prevent memory leaks, nullify the _cfe object when dialog result is set
                _cfe.SetDialogResultNotifier += Cfe_SetDialogResultNotifier;
            }
        }

        void Cfe_SetDialogResultNotifier(ConfirmFormElement cfe, System.Windows.Forms.DialogResult dr)
        {
            lock (_cfeLock)
            {
                _cfe.SetDialogResultNotifier -= Cfe_SetDialogResultNotifier;
                _cfe = null;
            }
        }

        private void SetDialogResult(System.Windows.Forms.DialogResult dr)
        {
            CompactUtilities.Utility.InvokeOnMainThread(() =>
            {
                lock (_cfeLock)
                {
                    if (!_cfeSet)
                    {
                        // Thrown inside the action handed to InvokeOnMainThread, so where it
                        // surfaces depends on that call.
                        throw new ApplicationException("The confirm form element for this handle was not set!");
                    }
                    else if (_cfe == null)
                    {
                        CompactLogManager.Logger.Debug("Cannot set dialog result on confirm msg form element because this handle is no longer valid");
                        return;
                    }

                    _cfe.OnSetDialogResult(dr);
                }
            });
        }

        public void Confirm()
        {
            SetDialogResult(System.Windows.Forms.DialogResult.OK);
        }

        public void Cancel()
        {
            SetDialogResult(System.Windows.Forms.DialogResult.Cancel);
        }
    }
}
