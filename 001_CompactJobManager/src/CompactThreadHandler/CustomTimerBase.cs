/*
 * Timer state that CustomTimerMgr's polling thread inspects: a stopped flag, a running flag, the
 * interval and the TickCount of the last fire, all guarded by SyncRoot. When the manager finds a
 * timer due, it calls Fire, which queues the static Elapsed on the thread pool with the timer
 * itself as argument. Elapsed runs the target delegate and, in its finally block, clears Running
 * and resets the last fire time. The next run therefore starts one Interval after the previous run
 * ended, and runs do not overlap.
 */
using System.Windows.Forms;
using CompactFormManager;

namespace CompactThreadHandler
{
	public abstract class CustomTimerBase : CustomThreading
	{
        /// <summary>
        /// Set at construction, so a plain Start counts the interval from creation, not from the
        /// Start call.
        /// </summary>
        protected int        _lastFireDate = System.Environment.TickCount;

		private object _syncRoot = new object();

		private MethodCall  _targetMethodCall = null;
		private object      _targetParameter  = null;

		private int  _interval = -1;

		/// <summary>
		/// Timers begin stopped; nothing fires until Start or StartDelayed is called.
		/// </summary>
		private bool _stopped = true;
		/// <summary>
		/// True from Fire until Elapsed's finally block; while it is true the manager skips the
		/// timer.
		/// </summary>
		private bool _running = false;


        private bool                _isFormTimer = false;
        private InvokableForm       _invokableForm;
		
		private int _retry;
		#region Internal properties

		internal object SyncRoot
		{
			get { return _syncRoot; }
		}

		internal int Interval
		{
			get { return _interval; }
			set
			{
				lock (SyncRoot)
				{
					_interval = value;
				}
			}
		}

		internal bool IsStopped
		{
			get { return Stopped; }
		}

		internal bool Stopped
		{
			get { return _stopped; }
		}

		internal bool Running
		{
			get { return _running; }
			set
			{
				lock (SyncRoot)
				{
					_running = value;
				}
			}
		}

		internal int LastFireDate
		{
			get { return _lastFireDate; }
		}

		internal MethodCall TargetMethodCall
		{
			get { return _targetMethodCall; }
		}

		internal object TargetParameter
		{
		  get { return _targetParameter; }
		}

		internal int Retry
		{
			get { return _retry; }
			set { _retry = value;}
		}

        internal bool IsFormTimer
        {
			get { return _isFormTimer; }
		}

        internal InvokableForm Form
        {
           get { return _invokableForm; } 
        }
		#endregion

		#region Constructors

        internal CustomTimerBase(MethodCall    methodCall,
			                     object        parameter,
								 int           interval, 
								 string        methodName,
                                 InvokableForm invokableForm) : this(methodCall, parameter, interval, methodName)
        {
		   if(invokableForm == null) // TEMPO_FORMTIMER
		   {
             throw (new System.ArgumentException("CustomTimerBase ctor : invokableForm cannot be null"));
		   }
            _isFormTimer  = true;
            _invokableForm = invokableForm;
        }

		internal CustomTimerBase(MethodCall methodCall,
			                     object     parameter, 
								 int        interval, 
								 string     methodName) : 
								base (new MethodCall(Elapsed),
								      "Elapsed : " + methodName)
		{
			_targetMethodCall = methodCall;
			_targetParameter  = parameter;
			_interval         = interval;
		 }

		#endregion
		
		#region Methods

		internal void Start()
		{
			lock (SyncRoot)
			{
				_stopped = false;
			}
		}

		internal void StartDelayed()
		{
			lock (SyncRoot)
			{
				_lastFireDate = System.Environment.TickCount;
				Start();
			}

		}

		internal void Stop()
		{
			lock (SyncRoot)
			{
				_stopped = true;
			}
		}

		internal void Fire()
		{
			// Called by the manager while it holds SyncRoot, so the flag is set before any later
			// scan can look at the timer.
			_running = true;
			DoFire();
		}

		protected virtual void DoFire()
		{
			ThreadHelper.PutInThreadPool(MethodCall, this, MethodName);
		}

		private static void Elapsed(object parameter)
		{
			 CustomTimerBase timer = (CustomTimerBase) parameter;

			 try
			 {
			   // A Stop between Fire and this check cancels the run.
			   if (!timer.Stopped)
			   {
				timer.TargetMethodCall(timer.TargetParameter);
			   }
			  }
	    	  catch
			  {
				  throw;
	  	 	  }
			  finally
			  {
				 lock (timer.SyncRoot)
				 {
					timer.Running = false;
					// Restarts only if the timer is not stopped, so a Stop made during the run is
					// kept.
					timer.InternalRestartDelayed();
				 }
			   }
		 }

		 private bool Restart(bool now)
		 {
			 bool restart = false;

			 lock (SyncRoot)
			 {
				if (!_stopped)
				{
					// Example with TickCount 50000 and Interval 2000: Restart stores 48000,
					// already 2000 behind, so the next scan fires it; RestartDelayed stores 50000,
					// so it fires once TickCount reaches 52000.
					_lastFireDate = (now) ? (System.Environment.TickCount - Interval) : System.Environment.TickCount;
				    restart       = true;
				}
			 }

			 return(restart);
		 }

		 internal bool Restart()
		 {
			return Restart(true);
		 }

		 internal bool RestartDelayed()
		 {
			return Restart(false);
		 }

		 protected virtual void InternalRestartDelayed()
		 {
			if(RestartDelayed())
			{
			  LogRestart();
			}
		 }

		protected void LogRestart()
		{
		   CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.Thread, "ThreadToExecute (IS TIMER) : '" + MethodName + "' (" + System.Threading.Thread.CurrentThread.ManagedThreadId + ") - TIMER RESTARTED");
		}
       #endregion
	}
}
