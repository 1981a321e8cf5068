using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Threading;

using CompactDataTransfer;
using CompactLogManager;

using CompactUtilities;

/// <summary>
/// 
/// CompactConnectionManager
/// 
/// A Manager that handles receiving data messages in a queue
/// and pass then one by one to the UI using a delegate in a ReceiveMgr thread. 
/// </summary>
namespace CompactConnectionManager
{
    /// <summary>
    /// Singleton class with a thread to receive messages
    /// </summary>
    internal class ReceiveMgr
    {
        // Properties

        static private object _syncRoot = new object();
        /// <summary>
        /// One instance per process; the queue, event and receiver are static and shared with the
        /// static members below.
        /// </summary>
        static private ReceiveMgr _receiveMgr = null;
        static private IReceivable _receivable = null;

        /// <summary>
        /// Guarded by _syncRoot; the worker thread and callers of QueueDataMessageItem touch it
        /// from different threads.
        /// </summary>
        static private Queue<DataMessage> _waitingDataMessages = null;
        /// <summary>
        /// Auto-reset, so one Set wakes the worker once; the worker drains the queue before waiting
        /// again, so several Sets while it is busy lose no message.
        /// </summary>
        static private AutoResetEvent _treatmentNeeded = null;

        /// <summary>
        /// Only read between messages, so the worker stops after the message in hand, and not while
        /// it is blocked in WaitOne.
        /// </summary>
        static private bool _shutdown = false;

        // Constructor
        private ReceiveMgr(IReceivable receivable)
        {
            // Checked before any static state is touched, so a failed construction leaves the
            // queue and event unset.
            if (receivable == null)
            {
                throw new ArgumentException("IReceivable cannot be null", "receivable");
            }
            _receivable = receivable;
            
            _waitingDataMessages = new Queue<DataMessage>();
            _treatmentNeeded = new AutoResetEvent(false);

            // Background thread, so it does not keep the process alive at exit.
            Thread t = new Thread(new ThreadStart(ProcessQueuedDataMessages));
            t.Name = "ReceiveMgr";
            t.IsBackground = true;
            t.Start();
        }

        // Methods

        /// <summary>
        /// "Singleton side" of ReceiveMgr
        /// </summary>
        /// <param name="receivable"></param>
        /// <returns></returns>
        internal static ReceiveMgr GetReceiveMgr(IReceivable receivable)
        {
            // The check is not locked, so two threads calling this at the same time could each
            // build an instance and start a worker.
            if (_receiveMgr == null)
            {
                _receiveMgr = new ReceiveMgr(receivable);
            }
            return _receiveMgr;
        }

        /// <summary>
        /// Property WaitingDataMessages
        /// </summary>
        public static int WaitingDataMessages
        {
            get
            {
                lock (_syncRoot)
                {
                    // Throws if called before GetReceiveMgr has created the queue.
                    return _waitingDataMessages.Count;
                }
            }
        }

        /// <summary>
        /// QueueDataMessageItem
        /// </summary>
        /// <param name="dataMsg">message to queue</param>
        public static void QueueDataMessageItem(DataMessage dataMsg)
        {
            lock (_syncRoot)
            {
                _waitingDataMessages.Enqueue(dataMsg);
            }
            // Signalled outside the lock; the worker rechecks the queue under the lock, so the
            // order of enqueue and Set is enough.
            _treatmentNeeded.Set();
        }

        /// <summary>
        /// Shutdown, for exiting the application
        /// </summary>
        public static void Shutdown()
        {
            _shutdown = true;
        }


        /// <summary>
        /// ProcessQueuedDataMessage thread infinite loop
        /// </summary>
        private void ProcessQueuedDataMessages()
        {
            try
            {
                // The value 60 is passed to Utility.CheckWait once per processed message.
                CheckWaitObject checkWaitObject = new CheckWaitObject(60);
                while (!_shutdown)
                {
                    DataMessage dataMsg = null;
                    while (dataMsg == null)
                    {

                        lock (_syncRoot)
                        {
                            if (_waitingDataMessages.Count > 0)
                            {
                                try
                                {
                                    dataMsg = _waitingDataMessages.Dequeue();
                                }
                                catch (Exception) { }
                            }
                        }
                        // Waiting happens outside the lock so producers can still enqueue and
                        // signal.
                        if (dataMsg == null)
                        {
                            // No treatment to do so we wait for a signal
                            _treatmentNeeded.WaitOne();
                        }
                    }

                    Receive(dataMsg);

                    Utility.CheckWait("ReceiveMgr - ProcessQueuedDataMessages", checkWaitObject);
                }
            }
            catch (ThreadAbortException)
            {
                Logger.Debug("ReceiveMgr - ProcessQueuedDataMessages : Thread aborted");
            }
            catch(Exception exc)
            {
                // Errors after Shutdown are swallowed; before it they end the thread with an
                // ApplicationException.
                if (!_shutdown)
                {
                    throw new ApplicationException("ReceiveMgr - ProcessQueuedDataMessages() thread ERROR : " + exc.ToString());
                }
            }
        }

        private void Receive(DataMessage dataMsg)
        {
            try
            {
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "Receive - BEGIN");
                //The list contains arraylist inform the object filter all categories 

                ArrayList categoriesToProcess = _receivable.GetCategoriesToProcess();
                // DEFAULT and SYNCHRONIZE messages always go to the UI path; other groups only when
                // their category is in the receiver's list, otherwise MQUEUE messages take their
                // own path and anything else is dropped.
                if (dataMsg.Group == DataMessage.DataMessageGroup.DEFAULT ||
                    dataMsg.Group == DataMessage.DataMessageGroup.SYNCHRONIZE ||
                    categoriesToProcess.Contains(dataMsg.CategoryName))
                {
                    ProcessMessageUI(dataMsg);
                }
                else if (dataMsg.Group == DataMessage.DataMessageGroup.MQUEUE)
                {
                    ProcessMQueueMessageUI(dataMsg);
                }
                SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "Receive - END");
            }
            catch (Exception exc)
            {
                // Assumes dataMsg is not null; a null message would fail here with its own
                // exception.
                throw new ApplicationException("ReceiveMgr - Receive('" + dataMsg.CategoryName + "') ERROR : " + exc.ToString());
            }
        }

        private void ProcessMQueueMessageUI(DataMessage m)
        {
            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "ProcessMQueueMessageUI : " + m.CategoryName);
            
            _receivable.OnMQueueMessageReceivedUI(m);
        }

        private void ProcessMessageUI(DataMessage m)
        {
            SpecificLogger.Debug(SpecificLogger.Type.ConnectionManager, "ProcessMessageUI : " + m.CategoryName);
            switch (m.CategoryName)
            { 
                // This category goes to OnClockSynchUI instead of the general message handler.
                case  "ClockSynch_V2":
                    OnClockSynchUI();
                    break;
                default:
                _receivable.OnMessageReceivedUI(m);
                    break;
            }
        }

        private void OnClockSynchUI()
        {
            _receivable.OnClockSynchUI(true);
        }
    }
}
