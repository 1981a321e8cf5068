using System;
using CompactUtilities;
using OpenNETCF.Windows.Forms;

namespace CompactFormManager
{
    /// <summary>
    /// Runs a method on the form's UI thread and waits for it, so the caller sees its effects on
    /// return; called on the UI thread it runs directly.
    /// </summary>
    public class ControlInvoker
    {
        private readonly IInvokable _form;

        public ControlInvoker(IInvokable form)
        {
            _form = form;
        }

        public void ManageSyncEvent(MethodCallInvoker invoker, string methodName)
        {
            ManageSyncEvent(invoker, null, methodName);
        }

        /// <summary>
        /// The parameters reach the invoker as one object (an object[] stays one argument).
        /// </summary>
        public void ManageSyncEvent(MethodCallInvoker invoker, object parameters, string methodName)
        {
            try
            {
                if (_form.InvokeRequired)
                    _form.Invoke(invoker, new object[] { parameters });
                else
                    invoker(parameters);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("ManageSyncEvent : '" + methodName + "' - ERROR", ex);
            }
        }
    }
}
