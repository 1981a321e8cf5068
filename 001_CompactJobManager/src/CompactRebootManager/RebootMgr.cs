/*
 * Runs an application reboot on Android through one shared instance. Reboot stores the message,
 * delay and "later" settings, then starts a thread that shows a confirmation dialog in a loop
 * under an overall time budget; if the waiter reports failure, the process is killed at once.
 * After an OK answer, the sequence fires BeforeRebootNotifier, then RebootNotifier, then
 * CloseConnectionNotifier. It then writes the accumulated reasons with a timestamp to reboot.txt
 * in the current directory, shuts down the receive, timer and form managers, and ends the process.
 * RebootNotify, RebootNotifyIn and RebootNow skip the dialog and enter this sequence at later
 * points. A separate counter turns a tick count into whole seconds.
 */
using System;
using System.Threading;
using System.IO;
using System.Windows.Forms;

using CompactNotifyManager;
using CompactThreadHandler;
using CompactWaitTimeout;
using CompactLogManager;
using CompactFormManager;
using CompactConnectionManager;
using CompactUtilities;
using TimeZoneHelper;

namespace CompactRebootManager
{
	public class RebootMgr
	{
		public event Notifier BeforeRebootNotifier;
		public event Notifier RebootNotifier;
		public event Notifier CloseConnectionNotifier;

		private const string _rebootFileName = "reboot.txt";

		/// <summary>
		/// Shared instance, created only by the first call to GetRebootMgr(ControlInvoker).
		/// </summary>
		private static RebootMgr _rebMgr;

		/// <summary>
		/// Text shown in the dialog. Reboot sets it to its msg argument, while the notify and now
		/// entry points replace it with all accumulated reasons.
		/// </summary>
		private string _msg = string.Empty;
		/// <summary>
		/// Every entry point appends its reason here, separated by CRLF, and nothing here clears
		/// it, so the file written by RebootNow lists every reason passed so far.
		/// </summary>
		private string _reasonMsg = string.Empty;
		private string _nowText = "Maintenant / Nu / Now";
		private string _laterText = "Plus tard / Later";

		private ControlInvoker _controlInvoker;

		private int _delay;
		/// <summary>
		/// How many more times the dialog offers the later choice; ShowRebootFormDialog decrements
		/// it on each display.
		/// </summary>
		private int _laterRetries;
		/// <summary>
		/// Seconds ManageReboot waits after a refusal before it asks again, counted as one-second
		/// waits.
		/// </summary>
		private int _laterDelay;

		/// <summary>
		/// Result of the last dialog, true only for DialogResult.OK; written by
		/// ShowRebootFormDialog and read by ManageReboot.
		/// </summary>
		private bool _dialogRes;

		private TimeoutThread _rebootThread;
		private System.Threading.Thread _executeThread;

		private RebootMgr(ControlInvoker controlInvoker)
		{
			_controlInvoker = controlInvoker;
		}

		/// <summary>
		/// The first call creates the instance; later calls return that instance and ignore their
		/// argument.
		/// </summary>
		public static RebootMgr GetRebootMgr(ControlInvoker controlInvoker)
		{
			if (_rebMgr == null)
			{
				_rebMgr = new RebootMgr(controlInvoker);
			}

			return _rebMgr;
		}

		/// <summary>
		/// Throws until the overload taking a ControlInvoker has created the instance.
		/// </summary>
		public static RebootMgr GetRebootMgr()
		{
			if (_rebMgr == null)
			{
				throw new Exception("The first time, you must call GetRebootMgr(ControlInvoker controlInvoker)!");
			}

			return _rebMgr;
		}

		public static string GetRebootFileName()
		{
			return Utility.GetCurrentDirectory() + "\\" + _rebootFileName;
		}

		/// <summary>
		/// Passes zero retries and zero later delay, so the flag for the later choice passed to
		/// ConfirmForm is false on every display.
		/// </summary>
		public void Reboot(string reasonMsg, string msg, int delay, string nowText)
		{
			Reboot(reasonMsg, msg, delay, 0, 0, nowText, string.Empty);
		}

		/// <summary>
		/// Also uses zero retries, so laterText is stored but the later-choice flag passed to
		/// ConfirmForm is still false.
		/// </summary>
		public void Reboot(string reasonMsg, string msg, int delay, string nowText, string laterText)
		{
			Reboot(reasonMsg, msg, delay, 0, 0, nowText, laterText);
		}

		/// <summary>
		/// Stores the settings in fields and returns at once; the dialog and everything after it
		/// run on the new thread through ExecuteReboot. A second call overwrites the settings,
		/// appends its reason and starts another thread.
		/// </summary>
		public void Reboot(string reasonMsg, string msg, int delay, int laterRetries, int laterdelay, string nowText, string laterText)
		{
			SpecificLogger.Debug(SpecificLogger.Type.Reboot, "Reboot : " + msg + " - " + delay + " - " + laterRetries + " - " + laterdelay);

			_reasonMsg += (_reasonMsg == "" ? "" : "\r\n") + reasonMsg;
			_msg = msg;
			_delay = delay;
			_laterRetries = laterRetries;
			_laterDelay = laterdelay;
			_nowText = nowText;
			_laterText = laterText;

			_executeThread = new System.Threading.Thread(ExecuteReboot);
			_executeThread.Start();
		}

		/// <summary>
		/// Skips the dialog: appends the reason, sets the message to all reasons, and runs the
		/// notify sequence on the calling thread.
		/// </summary>
		public void RebootNotify(string reasonMsg)
		{
			_reasonMsg += (_reasonMsg == "" ? "" : "\r\n") + reasonMsg;
			_msg = _reasonMsg;

			RebootNotify();
		}

		public void RebootNotifyIn(int millisecs, string reasonMsg)
		{
			_reasonMsg += (_reasonMsg == "" ? "" : "\r\n") + reasonMsg;
			_msg = _reasonMsg;

			RebootNotifyIn(millisecs);
		}

		/// <summary>
		/// Waits millisecs on the calling thread, then runs the same sequence as RebootNotify.
		/// </summary>
		private void RebootNotifyIn(int millisecs)
		{
			Logger.Trace("RebootMgr - RebootNotifyIn : " + millisecs);

			Utility.Wait(millisecs);

			RebootNotify();
		}

		/// <summary>
		/// Fires the two pre-reboot events in order through NotifyMgr, skipping any event with no
		/// subscribers, then calls RebootNow, which ends the process.
		/// </summary>
		private void RebootNotify()
		{
			SpecificLogger.Debug(SpecificLogger.Type.Reboot, "RebootNotify");

			bool dummy = false;

			SpecificLogger.Debug(SpecificLogger.Type.Reboot, "BEFORE BeforeRebootNotifier");

			if (BeforeRebootNotifier != null)
			{
				new NotifyMgr().Notify(BeforeRebootNotifier, dummy, 60000, "BeforeRebootNotifier");
			}

			SpecificLogger.Debug(SpecificLogger.Type.Reboot, "AFTER BeforeRebootNotifier");

			SpecificLogger.Debug(SpecificLogger.Type.Reboot, "BEFORE RebootNotifier");

			if (RebootNotifier != null)
			{
				new NotifyMgr().Notify(RebootNotifier, dummy, 60000, "RebootNotifier");
			}

			SpecificLogger.Debug(SpecificLogger.Type.Reboot, "AFTER RebootNotifier");

			RebootNow();
		}

		/// <summary>
		/// Shortest path: skips the dialog and both pre-reboot events and fires only
		/// CloseConnectionNotifier before ending the process.
		/// </summary>
		public void RebootNow(string reasonMsg)
		{
			_reasonMsg += (_reasonMsg == "" ? "" : "\r\n") + reasonMsg;
			_msg = _reasonMsg;

			RebootNow();
		}

		private void RebootNow()
		{
			Logger.Debug("RebootNow : " + _msg);

			SpecificLogger.Debug(SpecificLogger.Type.Reboot, "BEFORE CloseConnectionNotifier");

			// Exceptions from the connection-close handlers are swallowed, so the reason file is
			// still written and the process still ends.
			try
			{
				if (CloseConnectionNotifier != null)
				{
					NotifyMgr nm = new NotifyMgr();

					nm.Notify(CloseConnectionNotifier, null, 60000, "CloseConnectionNotifier");
				}
			}
			catch
			{
			}

			SpecificLogger.Debug(SpecificLogger.Type.Reboot, "AFTER CloseConnectionNotifier");

			try
			{
				// Write a file in the current folder
				// we write in the file the reboot message
				// so after the reboot, we will be able to show the reboot reason
				using (StreamWriter sw = File.CreateText(GetRebootFileName()))
				{
					// The 19-character timestamp is followed directly by the reasons with no
					// separator, so the reasons start at index 19.
					sw.Write(TimeZoneHelper.TimeZoneHelper.DateTimeNow().ToString("yyyy-MM-dd-HH-mm-ss") + _reasonMsg);
				}

				SpecificLogger.Debug(SpecificLogger.Type.Reboot, "Reason written");
			}
			catch (Exception e)
			{
				// A failed write is only logged, and the shutdown continues.
				Logger.Debug("RebootNow : writing the reboot reason ('" + _reasonMsg + "') in the file (" + _rebootFileName + ") failed : " + e.ToString());
			}

			// Runs after the file is written, so the reason is on disk before the process is
			// killed.
			ReceiveMgr.Shutdown();

			CustomTimerMgr.Shutdown();
            InvokableForm.Shutdown();

			Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
			System.Environment.Exit(0);
		}

		private void ExecuteReboot(object parameters)
		{
			// No need of reboot request for a while, just wait the execution end...
			_rebootThread = ThreadHelper.GetTimeoutThread(new MethodCall(ManageReboot), "ManageReboot");
			// Overall budget: the first dialog delay, plus for each later retry the later delay,
			// another dialog delay and 120, plus a final 120. Example: delay 30, 2 retries and
			// later delay 60 give 30 + 2 × (60 + 30 + 120) + 120 = 570.
			Waiter waiter = new Waiter(_delay + _laterRetries * (_laterDelay + _delay + 120) + 120);

			// On failure the process is killed without firing any events or writing the reason
			// file.
			if (!waiter.Execute(_rebootThread))
			{
				Logger.Debug("Reboot TIMEOUT : SoftReset");

				SoftReset();
			}
		}

		private void ManageReboot(object parameters)
		{
			bool dialogResult = false;

			// Loops until the dialog returns OK; each refusal waits before asking again. The dialog is
			// shown from this thread: on the UI thread ShowDialog cannot wait for the answer.
			while (!dialogResult)
			{
				ShowRebootFormDialog(null);

				dialogResult = _dialogRes;

				Logger.Trace("RebootMgr - ManageReboot : " + dialogResult);

				if (!dialogResult)
				{
					// waitLimit keeps the delay from the start of the wait, so a lower value set
					// meanwhile by another Reboot call is detected; the method then returns
					// without calling RebootNotify. With _laterDelay 0 the loop does not run and
					// the dialog reappears at once.
					int waitLimit = _laterDelay;

					for (int i = 1; i <= waitLimit; i++) // Wait _laterDelay seconds, if _laterDelay changes during that time, stop waiting
					{
						Utility.Wait(1000);

						if (_laterDelay < waitLimit)
						{
							// Notification could changed the time - recomputing is needed
							return;
						}
					}
				}
			}

			// Reached only after an OK answer.
			RebootNotify();
		}

		private void ShowRebootFormDialog(object o)
		{
			// The post-decrement offers the later choice while retries remain. With 2 retries, the
			// first and second dialogs offer it and the third does not.
			_dialogRes = ConfirmForm.ShowDialog(_msg, ConfirmForm.ConfirmType.REBOOT, _delay, _laterRetries-- > 0, _nowText, _laterText) == DialogResult.OK;
		}

		public static void SoftReset()
		{
			Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
			System.Environment.Exit(0);
		}
	}
}

namespace CompactRebootManager
{
	/// <summary>
	/// Counts ticks passed in through Tick and reports them as seconds, using the tick interval in
	/// milliseconds given to the constructor.
	/// </summary>
	public class RebootTimeCounter : MarshalByRefObject
	{
		private int _tickInterval; // in milliseconds
		private int _elapsedTick;  // in ticks count

		public RebootTimeCounter(int tickInterval)
		{
			_tickInterval = tickInterval;
		}

		public void Start()
		{
		}

		public void Stop()
		{
		}

		public void Reset()
		{
		}

		public int Elapsed
		{
			// Integer division truncates to whole seconds: 7 ticks of 250 ms give 1750 / 1000 = 1.
			get { return _elapsedTick * _tickInterval / 1000; }
		}

		public void Tick()
		{
			_elapsedTick++;
		}
	}
}
