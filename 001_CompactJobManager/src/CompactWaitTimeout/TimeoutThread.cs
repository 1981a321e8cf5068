/*
 * Pairs a CustomThreadStart with a dedicated, unstarted Thread so Waiter can start it and poll
 * IsAlive; the IMethodCall members forward to the wrapped start object.
 */
using CompactThreadHandler;

namespace CompactWaitTimeout
{
    public class TimeoutThread : IMethodCall
    {
        private bool                     _finished;
        private CustomThreadStart        _ts;
        private System.Threading.Thread  _thread;

        public TimeoutThread(CustomThreadStart ts)
        {
            _thread = new System.Threading.Thread(new System.Threading.ThreadStart(ts.ThreadStart));
            _ts     = ts;
        }

        public bool Finished
        {
            get { return _finished; }
            // Plain flag with no link to the thread's state; Waiter checks IsAlive.
            set { _finished = value; }
        }

        public MethodCall MethodCall
        {
            get { return _ts.MethodCall; }
        }

        public object Parameter
        {
            get { return _ts.Parameter; }
        }

        public string MethodName
        {
            get { return _ts.MethodName; }
        }

        public System.Threading.Thread Thread
        {
            get { return _thread; }
        }

        public void SetParameters(object parameters)
        {
            // Takes effect only if called before the thread reaches the delegate call, since
            // CustomThreadStart reads Parameter then.
            _ts.SetParameter(parameters);
        }

        public void Start()
        {
            // A Thread can be started once; a second Start throws ThreadStateException, so a
            // TimeoutThread serves a single run.
            _thread.Start();
        }

        public void Join()
        {
            _thread.Join();
        }

        public bool IsAlive
        {
            get { return _thread.IsAlive; }
        }
    }
}
