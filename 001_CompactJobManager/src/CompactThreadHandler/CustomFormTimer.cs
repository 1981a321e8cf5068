/*
 * Runs a timed method call for a form: each tick records the fire time under SyncRoot, then a
 * thread-pool worker passes the call to the form's control invoker.
 */
using System;
using System.Threading;

using NLog;

using CompactThreadHandler;

namespace CompactThreadHandler
{
    // Represents a timer for a specific Form. Timer interval is the explicit time between taskstart
    public class CustomFormTimer : CustomTimerBase
    {
        public new int Interval { get { return base.Interval; } set { base.Interval = value; } }
        public new bool Enabled
        {
            // Enabled is not stored; it reads true whenever the timer is not stopped.
            get { return !IsStopped; }
            set
            {
                // Setting true starts the timer with a delay rather than firing at once.
                if (value)
                    StartDelayed();
                else
                    Stop();
            }
        }

        internal CustomFormTimer(MethodCall methodCall, object parameter, int interval, string methodName, CompactFormManager.InvokableForm invokableForm) : base(methodCall, parameter, interval, methodName, invokableForm)
        {
        }


        protected override void DoFire()
        {
            // The fire time is taken before queuing, so it marks the tick, not when the call
            // actually runs.
            lock (SyncRoot)
                _lastFireDate = Environment.TickCount;

            ThreadHelper.PutInThreadPool(FireInvoke, this, "FireInvoke - " + MethodName);
        }


        static void FireInvoke(object o)
        {
            CustomFormTimer t = (CustomFormTimer)o;
            // Fails on the pool thread when no form was supplied.
            if (t.Form == null)
                throw new NullReferenceException("CustomTimerBase - Fire() : InvokableForm parameter cannot be null for a TimerForm");

            t.Form.ControlInvoker.ManageSyncEvent(t.MethodCall.Invoke, t, t.MethodName);
        }

        protected override void InternalRestartDelayed()
        {
            // Only logs the restart.
            LogRestart();
        }
    }
}
