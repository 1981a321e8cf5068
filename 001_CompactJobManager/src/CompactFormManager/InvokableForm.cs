/*
 * Hosts the app's UI logic as an Android Service that stands in for a Windows form. It offers
 * message dialogs and panel display to subclasses and other callers. Each dialog kind has a chain
 * of overloads that fills in defaults (translate on, font size -1, no sound, no button delay) and
 * ends in one of three paths: a synchronous event through ControlInvoker, a thread-pool job, or a
 * new thread whose result is posted back with Device.BeginInvokeOnMainThread. Every dialog handler
 * follows the same sequence: let other panels come forward, play the sound, translate, show
 * ConfirmForm, then restore the full-screen panel. Panels shown full screen are tracked, one
 * current and one previous, under a shared lock, and a timer keeps bringing the current one to the
 * front. The static MainBinder links the service to its activity once OnBind has run.
 */
using System;
using System.Windows.Forms;
using CompactUtilities;
using System.Threading;
using System.Collections;
using System.Drawing;
using CompactLogManager;
using CompactThreadHandler;
using CompactFormManager.Handles;

using Device = Xamarin.Forms.Device;
using Android.App;

namespace CompactFormManager
{
    /// <summary>
    /// Lock kind of a full-screen panel. NORMAL panels are the ones DisableNormalFullScreenPanels
    /// hides, FORBIDDEN is what ForbiddenLock reports, and the three-argument ShowPanel overload
    /// uses FORBIDDEN by default.
    /// </summary>
    public enum LockType
    {
        NONE,
        NORMAL,
        FORBIDDEN,
        // kept in front without a lock kind: DisableNormalFullScreenPanels leaves it
        Visible = NONE
    }
    /// <summary>
    /// How much of the screen a lock covers. NONE means not locked for Locked; FULL sizes the panel
    /// to _screenSize at (0,0); SEMI_FULL sizes it to _PANEL_SIZE at the module offset. The aliases
    /// share underlying values, so comparisons and the switch in SetSizeAndGetPosition treat FINAL
    /// and Authentication as FULL.
    /// </summary>
    public enum LockScreenType
    {
        NONE,
        FULL,
        SEMI_FULL,
        // the closing and not-authenticated locks cover the whole screen; ScreenUnlocked locks nothing
        FINAL = FULL,
        Authentication = FULL,
        ScreenUnlocked = NONE
    }

    /// <summary>
    /// The form-like members near the end are placeholders that let form-style code run against a
    /// Service: sizes and locations read as zero and layout calls do nothing.
    /// </summary>
    public class InvokableForm : Service, IBindableService, IInvokableForm, OpenNETCF.Windows.Forms.IInvokable, IControlList
    {
        /// <summary>
        /// Static, so one Shutdown call marks every instance; Shutdown sets it before closing the
        /// bound activity and service.
        /// </summary>
        private static bool _shutdown = false;

        private const int _interval = 50;

        private static DateTime _lastKeydown = DateTime.MinValue;
        private static int _keydownCount = 0;
        protected static bool _enableKeydown = true;

        /// <summary>
        /// Default for every overload that takes no translate argument, so messages are passed
        /// through Translate unless a caller opts out.
        /// </summary>
        protected const bool _TRANSLATE = true;
        protected const bool _FULL_SCREEN = true;

        /// <summary>
        /// Unscaled base dimensions used to build _defaultScreenBounds and
        /// _defaultScreenWorkingArea; the working-area height uses the full 320 instead of 294.
        /// </summary>
        private const int _defaultSIZE_X = 240;
        private const int _defaultSIZE_Y = 294;
        private const int _defaultFULL_SIZE_Y = 320;

        /// <summary>
        /// Obsolete with error set to true, so any remaining reference fails to compile; the
        /// messages name the replacements.
        /// </summary>
        [Obsolete("int _SIZE_X is obsolete. Use _screenSize.Width instead.", true)]
        protected static int _SIZE_X = 240;
        [Obsolete("int _SIZE_Y is obsolete. Use _PANEL_SIZE.Height instead.", true)]
        protected static int _SIZE_Y = 294;
        [Obsolete("int _FULL_SIZE_Y is obsolete. Use _screenSize.Height instead.", true)]
        protected static int _FULL_SIZE_Y = 320;

        /// <summary>
        /// Layout offsets written in unscaled units and multiplied once by _screenScale in the
        /// constructor; with scale 2, _CENTERED_TOP becomes 160 and _MODULE_TOP becomes 52.
        /// </summary>
        private int _CENTERED_TOP = 80;
        private int _CENTERED_LEFT = 20;
        protected int _MODULE_TOP = 26;
        protected int _MODULE_LEFT = 0;
        private int _SUBMODULE_TOP = 0;  
        private int _SUBMODULE_LEFT = 0;

        private Size _defaultScreenBounds = new Size(_defaultSIZE_X, _defaultSIZE_Y);
        private Size _defaultScreenWorkingArea = new Size(_defaultSIZE_X, _defaultFULL_SIZE_Y);
        /// <summary>
        /// Size handed to non-full-screen panels by GetPanelSize(false), which includes SEMI_FULL
        /// locks.
        /// </summary>
        private Size _PANEL_SIZE = new Size(0, 0);
        [Obsolete("int _PANEL_FULL_SIZE is obsolete. Use _screenSize instead.", true)]
        protected Size _PANEL_FULL_SIZE = new Size(0, 0);
        /// <summary>
        /// Size handed to full-screen panels by GetPanelSize(true); it starts at 0x0, and
        /// subclasses can assign it.
        /// </summary>
        protected Size _screenSize = new Size(0, 0);

        /// <summary>
        /// Plain wrapper over _screenScaleInternal. The offsets are multiplied by it only in the
        /// constructor, so setting it later does not rescale them.
        /// </summary>
        public int _screenScale
        {
            get { return _screenScaleInternal; }
            set
            {
                _screenScaleInternal = value;
            }
        }
        private int _screenScaleInternal = 1;

        public int MODULE_TOP { get { return _MODULE_TOP; } }
        public int MODULE_LEFT { get { return _MODULE_LEFT; } }
        protected bool _disposed = false;

        /// <summary>
        /// Records the thread that ran the constructor and exposes it through UIThread.
        /// </summary>
        private Thread _uiThread;
        private ControlInvoker _controlInvoker;
        private bool _isLoaded = false;

        private bool _busy;
        /// <summary>
        /// Exposed through QueuedTask; it is not read or written anywhere in this class apart from
        /// that property.
        /// </summary>
        private Queue _queuedTask = new Queue();
        private IntPtr _formHandle = IntPtr.Zero;

        /// <summary>
        /// Nesting count of ShowNotifWait calls not yet matched by HideNotifWait, guarded by
        /// _notifWaitLock; the wait notification is shown on the step from 0 to 1 and hidden on the
        /// step from 1 to 0.
        /// </summary>
        private int _notifWaitCounter = 0;
        private object _notifWaitLock = new object();

        /// <summary>
        /// Created in the constructor with trFullScreenPanel_Tick and an interval argument of 500.
        /// It is switched on while a full-screen panel must stay in front and off while a dialog is
        /// allowed over it.
        /// </summary>
        private System.Windows.Forms.Timer _trFullScreenPanel;
        /// <summary>
        /// Guards the current and previous lock fields. Some code that holds it calls members that
        /// take it again, such as EnableFullScreenPanel reading FullScreenPanel.
        /// </summary>
        private object _fullScreenPanelLock = new object();

        /// <summary>
        /// State of the panel that is in front now. A null panel means no full-screen panel, and
        /// Locked reads only the screen type.
        /// </summary>
        protected LockScreenType _currentLockScreenType = LockScreenType.NONE;
        protected LockType _currentLockType = LockType.NONE;
        protected Panel _currentFullScreenPanel = null;

        /// <summary>
        /// A one-slot memory of the panel that was in front before the current one. Showing a third
        /// full-screen panel overwrites it, so only one level can be restored.
        /// </summary>
        protected LockScreenType _previousLockScreenType = LockScreenType.NONE;
        protected LockType _previousLockType = LockType.NONE;
        protected Panel _previousFullScreenPanel = null;

        /// <summary>
        /// Lets InvokableForm_Load run its setup only once, even if OnCreate runs again.
        /// </summary>
        private bool _alreadyLoaded = false;
        /// <summary>
        /// Static, so Shutdown, Refresh and the MainBinder property see the binder from the most
        /// recent OnBind, whichever instance created it.
        /// </summary>
        private static MainBinder _mainBinder = null;

        /// <summary>
        /// Form properties kept as plain public fields; assigning one only stores the value and
        /// triggers nothing in this class.
        /// </summary>
        public object ClientSize = null;
        public bool ControlBox = false;
        public FormBorderStyle FormBorderStyle = FormBorderStyle.None;
        public FormWindowState WindowState = FormWindowState.Maximized;
        public bool MinimizeBox = false;
        public bool KeyPreview = true;
        public EventHandler Closed = null;
        public KeyEventHandler KeyDown = null;
        public EventHandler Load = null;
        public EventHandler GotFocus = null;
        public System.ComponentModel.CancelEventHandler Closing = null;

        /// <summary>
        /// Marked obsolete with error true, so code that calls it does not compile; only the scale
        /// constructor builds a usable instance.
        /// </summary>
        [Obsolete("InvokableForm() is obsolete. It is only used by the designer of VS", true)]
        public InvokableForm()
        {
        }

        /// <summary>
        /// Order matters: the offsets are scaled before anything reads them, and the invoker exists
        /// before the reboot manager receives it and before any dialog can run.
        /// </summary>
        protected InvokableForm(int screenScale)
        {
            // Registers this instance in the service locator first, ahead of the scale check, so
            // the locator already refers to it if the check throws.
            ServiceLocation.ServiceLocator.InvokableForm = this;
            _uiThread = Thread.CurrentThread;
            _screenScale = screenScale;
            // Zero or negative scales are rejected. For example, 0 would collapse every offset to
            // 0 and make ConfirmForm.Enable receive 0.
            if(_screenScale <= 0)
                throw new ArgumentException("InvokableForm(" + screenScale + ") ctor : screenScale must be a positive number greater than zero.");
            // Runs exactly once, here, so each offset is multiplied by the scale a single time.
            ManageScreenScale();
            _controlInvoker = new ControlInvoker(this);

            // ConfirmForm is given the same scale so that dialogs match the scaled panel offsets.
            ConfirmForm.Enable(_screenScale);

            // Gives the reboot manager the same ControlInvoker this class uses for its synchronous
            // events.
            CompactRebootManager.RebootMgr.GetRebootMgr(_controlInvoker);

            // The timer drives FullScreenPanelTick. Its Enabled flag is toggled by
            // EnableFullScreenPanel, DisableFullScreenPanel and AllowOtherPanel.
            _trFullScreenPanel = ThreadHelper.CreateFormTimer(new EventHandler(trFullScreenPanel_Tick), 500);
        }
        /// <summary>
        /// Multiplies each offset in place. With scale 3, _CENTERED_LEFT goes from 20 to 60 and
        /// _MODULE_TOP from 26 to 78; a second call would scale them again.
        /// </summary>
        private void ManageScreenScale()
        {
            _CENTERED_TOP *= _screenScale;
            _CENTERED_LEFT *= _screenScale;
            _MODULE_TOP *= _screenScale;
            _MODULE_LEFT *= _screenScale;
            _SUBMODULE_TOP *= _screenScale;
            _SUBMODULE_LEFT *= _screenScale;
        }

        /// <summary>
        /// Called from OnCreate. The _alreadyLoaded guard makes a repeated call do nothing, so
        /// _formHandle keeps its first value.
        /// </summary>
        private void InvokableForm_Load(object sender, EventArgs e)
        {
            if(!_alreadyLoaded)
            {
                FixedInitializeComponent();
                _formHandle = Handle;
                _alreadyLoaded = true;
            }
        }
        private void FixedInitializeComponent()
        {
        }

        public bool IsDisposed { get { return _disposed; } }
        public ControlInvoker ControlInvoker { get { return _controlInvoker; } }
        public Thread UIThread { get { return _uiThread; } }
        public Queue QueuedTask { get { return _queuedTask; } }

        /// <summary>
        /// True for any lock screen type other than NONE, read under the panel lock; each true read
        /// also writes a debug log line.
        /// </summary>
        protected bool Locked { get {
                using (_fullScreenPanelLock.Lock())
                {
                    bool isLocked = _currentLockScreenType != LockScreenType.NONE;
                    if(isLocked) Logger.Debug("Pda locked");
                    return isLocked;
                }
            } }
        /// <summary>
        /// These three read the current state under the panel lock so that they never see a
        /// half-applied change from EnableFullScreenPanel or DisableFullScreenPanel.
        /// </summary>
        protected bool FullScreenPanel { get { using (_fullScreenPanelLock.Lock()) return _currentFullScreenPanel != null; } }
        /// <summary>
        /// Because FINAL and Authentication equal FULL, this is also true for panels shown with
        /// those values.
        /// </summary>
        protected bool FullLocked { get { using (_fullScreenPanelLock.Lock()) return _currentLockScreenType == LockScreenType.FULL; } }
        protected bool ForbiddenLock { get { using (_fullScreenPanelLock.Lock()) return _currentLockType == LockType.FORBIDDEN; } }

        /// <summary>
        /// Static, and it reaches the service through _mainBinder, so OnBind must have run first;
        /// otherwise _mainBinder is null when this dereferences it.
        /// </summary>
        public static void Shutdown()
        {
            _shutdown = true;
            _mainBinder.Activity.Close();
            _mainBinder.Service.Close();
        }

        public void Dispose()
        {
            Dispose(true);
        }
        
        /// <summary>
        /// Always reports true, whatever the Android window state is.
        /// </summary>
        public bool FormIsActiveWindow()
        {
            return true;
        }

        [Obsolete("ManageAssyncEvent() is obsolete. Use ThreadHelper.PutInThreadPool() instead and call ManageSyncEvent() in the delegate.", true)]
        protected void ManageAssyncEvent(MethodCallInvoker invoker, string methodName)
        {
        }

        [Obsolete("ManageAssyncEvent() is obsolete. Use ThreadHelper.PutInThreadPool() instead and call ManageSyncEvent() in the delegate.", true)]
        protected void ManageAssyncEvent(MethodCallInvoker invoker, object[] parameters, string methodName)
        {
        }

        /// <summary>
        /// The MethodCallInvoker path passes a null parameter array and goes through
        /// ControlInvoker.ManageSyncEvent, which takes the method name as well.
        /// </summary>
        public void ManageSyncEvent(MethodCallInvoker invoker, string methodName)
        {
            ManageSyncEvent(invoker, null, methodName);
        }

        public void ManageSyncEvent(MethodCallInvoker invoker, object[] parameters, string methodName)
        {
            ControlInvoker.ManageSyncEvent(invoker, parameters, methodName);
        }

        public void ManageSyncEvent(ConfirmFormCallInvoker invoker, string methodName)
        {
            ManageSyncEvent(invoker, null, methodName);
        }

        /// <summary>
        /// Unlike the MethodCallInvoker overload, this one only posts the invoker to the main
        /// thread and returns at once. The method name is not used, and the invoker's return value
        /// is discarded.
        /// </summary>
        protected void ManageSyncEvent(ConfirmFormCallInvoker invoker, object[] parameters, string methodName)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                invoker(parameters);
            });
        }

        /// <summary>
        /// Public entry point: blocking, no button delay, with translation on.
        /// </summary>
        public void ShowCancelMsg(string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowCancelMsg(true, 0, msg, sound, fontSize);
        }

        protected void ShowCancelMsg(bool blocking, int buttonDelay, string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowCancelMsg(blocking, buttonDelay, msg, _TRANSLATE, sound, fontSize);
        }

        /// <summary>
        /// Blocking calls go through ManageSyncEvent. Non-blocking calls package the same five
        /// values in order (delay, message, translate, sound, font size) and run
        /// ShowCancelMsgThread from the thread pool, so the caller returns before the dialog
        /// closes.
        /// </summary>
        protected void ShowCancelMsg(bool blocking, int buttonDelay, string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            if(blocking)
            {
                ShowCancelMsg(buttonDelay, msg, translate, sound, fontSize);
            }
            else
            {
                ThreadHelper.PutInThreadPool(ShowCancelMsgThread, new object[]{ buttonDelay, msg, translate, sound, fontSize },
                    "ShowConfirmMsgThread");
            }
        }
        protected void ShowCancelMsg(int buttonDelay, string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            ManageSyncEvent(ShowCancelMsgHandler, new object[]{ buttonDelay, msg, translate, sound, fontSize },
                "ShowConfirmMsgHandler");
        }
        /// <summary>
        /// Calls the handler directly on the pool thread rather than through ManageSyncEvent, then
        /// plays the OK sound once the dialog has returned.
        /// </summary>
        private void ShowCancelMsgThread(object parameters)
        {
            ShowCancelMsgHandler(parameters);
            PlaySound(SoundManager.Sound.OK);
        }
        /// <summary>
        /// The indices must match the array order built by ShowCancelMsg: 0 delay, 1 message, 2
        /// translate, 3 sound, 4 font size. A mismatch fails with an invalid cast at run time.
        /// </summary>
        private DialogResult ShowCancelMsgHandler(object o)
        {
            object[] parameters = (object[]) o;
            int buttonDelay = (int) parameters[0];
            string msg = (string) parameters[1];
            bool translate = (bool) parameters[2];
            SoundManager.Sound sound = (SoundManager.Sound) parameters[3];
            int fontSize = (int) parameters[4];
            return ShowCancelMsgHandler(buttonDelay, msg, translate, sound, fontSize);
        }
        /// <summary>
        /// Shared dialog shape: AllowOtherPanel(true) moves any full-screen panel behind so the
        /// dialog can show, then sound, then translation, then ConfirmForm.ShowDialog. The finally
        /// block restores the panel even when ShowDialog throws, and the exception still reaches
        /// the caller.
        /// </summary>
        private DialogResult ShowCancelMsgHandler(int buttonDelay, string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            DialogResult result = DialogResult.None;
            try
            {
                AllowOtherPanel(true);
                PlaySound(sound);
                if(translate) msg = Translate(msg);
                result = ConfirmForm.ShowDialog(buttonDelay, msg, ConfirmForm.ConfirmType.CANCEL, fontSize);
            }
            catch
            {
                throw;
            }
            finally
            {
                AllowOtherPanel(false);
            }
            return result;
        }

        // blocking msg
        public void ShowBlockingMsg(string msg, SoundManager.Sound sound)
        {
            // -1 is the font size every overload passes when the caller gives none.
            ShowBlockingMsg(msg, sound, -1);
        }
        public void ShowBlockingMsg(string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowBlockingMsg(true, 0, msg, sound, fontSize);
        }

        protected void ShowBlockingMsg(bool blocking, int buttonDelay, string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowBlockingMsg(blocking, buttonDelay, msg, _TRANSLATE, sound, fontSize);
        }

        protected void ShowBlockingMsg(bool blocking, int buttonDelay, string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            if (blocking)
            {
                ShowBlockingMsg(buttonDelay, msg, translate, sound, fontSize);
            }
            else
            {
                ThreadHelper.PutInThreadPool(ShowBlockingMsgThread, new object[]{ buttonDelay, msg, translate, sound, fontSize },
                    "ShowConfirmMsgThread");
            }
        }
        /// <summary>
        /// Same array layout as the cancel variant, so ShowBlockingMsgHandler(object) unpacks it
        /// with the same indices.
        /// </summary>
        protected void ShowBlockingMsg(int buttonDelay, string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            ManageSyncEvent(ShowBlockingMsgHandler, new object[]{ buttonDelay, msg, translate, sound, fontSize },
                "ShowConfirmMsgHandler");
        }
        /// <summary>
        /// Calls the handler directly on the pool thread, then plays the OK sound after the dialog
        /// returns.
        /// </summary>
        private void ShowBlockingMsgThread(object parameters)
        {
            ShowBlockingMsgHandler(parameters);
            PlaySound(SoundManager.Sound.OK);
        }
        private DialogResult ShowBlockingMsgHandler(object o)
        {
            object[] parameters = (object[]) o;
            int buttonDelay = (int) parameters[0];
            string msg = (string) parameters[1];
            bool translate = (bool) parameters[2];
            SoundManager.Sound sound = (SoundManager.Sound) parameters[3];
            int fontSize = (int) parameters[4];
            return ShowBlockingMsgHandler(buttonDelay, msg, translate, sound, fontSize);
        }
        /// <summary>
        /// Identical to the cancel handler except that it asks ConfirmForm for the BLOCKING type.
        /// </summary>
        private DialogResult ShowBlockingMsgHandler(int buttonDelay, string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            DialogResult result = DialogResult.None;
            try
            {
                AllowOtherPanel(true);
                PlaySound(sound);
                if(translate) msg = Translate(msg);
                result = ConfirmForm.ShowDialog(buttonDelay, msg, ConfirmForm.ConfirmType.BLOCKING, fontSize);
            }
            catch
            {
                throw;
            }
            finally
            {
                AllowOtherPanel(false);
            }
            return result;
        }


        public void ShowConfirmMsg(bool blocking, string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowConfirmMsg(blocking, 0, msg, sound, fontSize);
        }

        public void ShowConfirmMsgWithClick(string msg, SoundManager.Sound sound)
        {
            ShowConfirmMsgWithClick(msg, sound, null);
        }

        /// <summary>
        /// Translation on and font size -1. The callback goes through ShowConfirmMsg, not the
        /// WithClick wrapper, so no OK sound is added.
        /// </summary>
        public void ShowConfirmMsgWithClick(string msg, SoundManager.Sound sound, System.Action<DialogResult> callback)
        {
            ShowConfirmMsg(msg, _TRANSLATE, sound, -1, callback);
        }

        /// <summary>
        /// Wraps the callback so that the OK sound plays before it, and plays even when the
        /// callback is null. Returns the same handle as ShowConfirmMsg.
        /// </summary>
        public ConfirmMsgHandle ShowConfirmMsgWithClick(string msg, bool translate, SoundManager.Sound sound, int fontSize, System.Action<DialogResult> callback)
        {
            System.Action<DialogResult> actionCallback = obj =>
            {
                PlaySound(SoundManager.Sound.OK);
                if(callback != null)
                    callback(obj);
            };
            return ShowConfirmMsg(msg, translate, sound, fontSize, actionCallback);
        }

        public void ShowConfirmMsgWithClick(string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowConfirmMsg(msg, sound, fontSize);
        }

        public void ShowConfirmMsgWithClick(string msg, bool translate, SoundManager.Sound sound)
        {
            ShowConfirmMsg(msg, translate, sound);
        }

        public void ShowConfirmMsg(string msg, SoundManager.Sound sound)
        {
            ShowConfirmMsg(true, 0, msg, sound);
        }

        public void ShowConfirmMsg(string msg, SoundManager.Sound sound, System.Action<DialogResult> OnFinishedCallback)
        {
            ShowConfirmMsg(msg, _TRANSLATE, sound, -1, OnFinishedCallback);
        }
        /// <summary>
        /// Returns the handle at once while the dialog runs on a new thread. The handle's
        /// SetConfirmFormElement is handed to ShowDialog as its configure action, so the handle
        /// only refers to a dialog element once ShowDialog has invoked it.
        /// </summary>
        public ConfirmMsgHandle ShowConfirmMsg(string msg, bool translate, SoundManager.Sound sound, int fontSize, System.Action<DialogResult> OnFinishedCallback)
        {
            ConfirmMsgHandle confirmMsgHandle = new ConfirmMsgHandle();

            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                // Button delay is fixed at 0 on this path, and the handler blocks this worker
                // thread until the dialog closes.
                DialogResult result = ShowConfirmMsgHandler(0, msg, translate, sound, fontSize, confirmMsgHandle.SetConfirmFormElement);
                // The result is captured on the worker thread and the callback runs on the main
                // thread; a null callback is skipped.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if(OnFinishedCallback != null)
                        OnFinishedCallback(result);
                });
            });
            thread.Start();
            return confirmMsgHandle;
        }

        public void ShowConfirmMsg(string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowConfirmMsg(true, 0, msg, sound, fontSize);
        }

        public void ShowConfirmMsg(bool blocking, string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            ShowConfirmMsg(blocking, 0, msg, translate, sound, fontSize);
        }

        public void ShowConfirmMsg(string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            ShowConfirmMsg(true, 0, msg, translate, sound, fontSize);
        }

        public void ShowConfirmMsg(string msg, bool translate, SoundManager.Sound sound)
        {
            ShowConfirmMsg(true, 0, msg, translate, sound);
        }

        public void ShowConfirmText(string msg, string text, SoundManager.Sound sound)
        {
            ShowConfirmText(msg, text, _TRANSLATE, sound, -1);
        }

        public void ShowYesNoMsgWithClickSound(string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowYesNoMsg(msg, sound, fontSize);
        }

        public void ShowYesNoMsgWithClickSound(string msg, bool translate, SoundManager.Sound sound, Action<DialogResult> OnFinishedCallback)
        {
            ShowYesNoMsgWithClickSound(msg, translate, sound, -1, OnFinishedCallback);
        }

        /// <summary>
        /// Runs the dialog on a new thread. On the main thread it then plays the OK sound whether
        /// or not a callback was given, and passes the result to the callback if there is one.
        /// </summary>
        public void ShowYesNoMsgWithClickSound(string msg, bool translate, SoundManager.Sound sound, int fontSize, Action<DialogResult> OnFinishedCallback)
        {
            Thread thread = new Thread(() =>
            {
                DialogResult result = ShowYesNoMsgHandler(msg, translate, sound, fontSize);
                Device.BeginInvokeOnMainThread(() =>
                {
                    PlaySound(SoundManager.Sound.OK);
                    if(OnFinishedCallback != null)
                        OnFinishedCallback(result);
                });
            });
            thread.Start();
        }

        public void ShowYesNoMsgWithClickSound(string msg, bool translate, SoundManager.Sound sound)
        {
            ShowYesNoMsg(msg, translate, sound);
        }

        public void ShowYesNoMsg(string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowYesNoMsg(msg, _TRANSLATE, sound, fontSize);
        }

        /// <summary>
        /// Virtual, so a subclass can change how the blocking yes/no dialog is shown; the
        /// non-virtual overloads above with no callback end up here.
        /// </summary>
        public virtual void ShowYesNoMsg(string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            ManageSyncEvent(ShowYesNoMsgHandler, new object[]{ msg, translate, sound, fontSize },
                "ShowYesNoMsgHandler");
        }

        public void ShowYesNoMsg(string msg, bool translate, SoundManager.Sound sound, Action<DialogResult> OnFinishedCallback)
        {
            // Same threading as the click-sound variant, but without the OK sound, and the font
            // size is fixed at -1.
            Thread thread = new Thread(() =>
            {
                DialogResult result = ShowYesNoMsgHandler(msg, translate, sound, -1);
                Device.BeginInvokeOnMainThread(() =>
                {
                    if(OnFinishedCallback != null)
                        OnFinishedCallback(result);
                });
            });
            thread.Start();
        }

        public void ShowYesNoMsg(string msg, SoundManager.Sound sound, Action<DialogResult> OnFinishedCallback)
        {
            ShowYesNoMsg(msg, _TRANSLATE, sound, OnFinishedCallback);
        }

        public void ShowYesNoMsg(string msg, SoundManager.Sound sound)
        {
            ShowYesNoMsg(msg, _TRANSLATE, sound, -1);
        }

        public void ShowYesNoMsg(string msg, bool translate, SoundManager.Sound sound)
        {
            ShowYesNoMsg(msg, translate, sound, -1);
        }


        // ok timeout msg
        public void ShowOkTimeout(string msg, SoundManager.Sound sound, int fontSize, int waitSeconds)
        {
            ShowOkTimeout(msg, _TRANSLATE, sound, fontSize, waitSeconds);
        }
        /// <summary>
        /// Blocking only: the values are queued in the order message, translate, sound, font size,
        /// seconds, which differs from the delay-first order used by the cancel and confirm arrays.
        /// </summary>
        protected void ShowOkTimeout(string msg, bool translate, SoundManager.Sound sound, int fontSize, int waitSeconds)
        {
            ManageSyncEvent(ShowOkTimeoutHandler, new object[]{ msg, translate, sound, fontSize, waitSeconds },
                "ShowOkTimeoutHandler");
        }
        private DialogResult ShowOkTimeoutHandler(object o)
        {
            object[] parameters = (object[]) o;
            string msg = (string) parameters[0];
            bool translate = (bool) parameters[1];
            SoundManager.Sound sound = (SoundManager.Sound) parameters[2];
            int fontSize = (int) parameters[3];
            int waitSeconds = (int) parameters[4];
            return ShowOkTimeoutHandler(msg, translate, sound, fontSize, waitSeconds);
        }
        /// <summary>
        /// Public, so a caller can invoke it directly on its own thread; it then blocks that thread
        /// for the whole dialog. The translated message is passed to ShowDialog both as the message
        /// and as the text argument.
        /// </summary>
        public DialogResult ShowOkTimeoutHandler(string msg, bool translate, SoundManager.Sound sound, int fontSize, int waitSeconds)
        {
            DialogResult result = DialogResult.None;
            try
            {
                AllowOtherPanel(true);
                PlaySound(sound);
                if(translate) msg = Translate(msg);
                result = ConfirmForm.ShowDialog(msg, ConfirmForm.ConfirmType.OK_TIMEOUT, msg, fontSize, waitSeconds);
            }
            catch
            {
                throw;
            }
            finally
            {
                AllowOtherPanel(false);
            }
            return result;
        }

        public void ShowForceWaiting(string msg, SoundManager.Sound sound, int fontSize, int waitSeconds)
        {
            ShowForceWaiting(msg, _TRANSLATE, sound, fontSize, waitSeconds);
        }
        protected void ShowForceWaiting(string msg, bool translate, SoundManager.Sound sound, int fontSize, int waitSeconds)
        {
            ManageSyncEvent(ShowForceWaitingHandler, new object[]{ msg, translate, sound, fontSize, waitSeconds },
                "ShowForceWaitingHandler");
        }
        private DialogResult ShowForceWaitingHandler(object o)
        {
            object[] parameters = (object[]) o;
            string msg = (string) parameters[0];
            bool translate = (bool) parameters[1];
            SoundManager.Sound sound = (SoundManager.Sound) parameters[2];
            int fontSize = (int) parameters[3];
            int waitSeconds = (int) parameters[4];
            return ShowForceWaitingHandler(msg, translate, sound, fontSize, waitSeconds);
        }
        /// <summary>
        /// Same shape as the OK-timeout handler, with the FORCEWAITING type; the wait seconds pass
        /// straight to ShowDialog.
        /// </summary>
        private DialogResult ShowForceWaitingHandler(string msg, bool translate, SoundManager.Sound sound, int fontSize, int waitSeconds)
        {
            DialogResult result = DialogResult.None;
            try
            {
                AllowOtherPanel(true);
                PlaySound(sound);
                if(translate) msg = Translate(msg);
                result = ConfirmForm.ShowDialog(msg, ConfirmForm.ConfirmType.FORCEWAITING, msg, fontSize, waitSeconds);
            }
            catch
            {
                throw;
            }
            finally
            {
                AllowOtherPanel(false);
            }
            return result;
        }

        // txt confirm msg
        protected void ShowConfirmText(string msg, string text)
        {
            ShowConfirmText(msg, text, _TRANSLATE, -1);
        }
        protected void ShowConfirmText(string msg, string text, int fontSize)
        {
            ShowConfirmText(msg, text, _TRANSLATE, fontSize);
        }

        protected void ShowConfirmText(string msg, string text, bool translate)
        {
            ShowConfirmText(msg, text, translate, SoundManager.Sound.NONE, -1);
        }

        protected void ShowConfirmText(string msg, string text, bool translate, int fontSize)
        {
            ShowConfirmText(msg, text, translate, SoundManager.Sound.NONE, fontSize);
        }

        protected void ShowConfirmText(string msg, string text, SoundManager.Sound sound, int fontSize)
        {
            ShowConfirmText(msg, text, _TRANSLATE, sound, fontSize);
        }

        protected void ShowConfirmText(string msg, string text, bool translate, SoundManager.Sound sound)
        {
            ShowConfirmText(msg, text, translate, sound, -1);
        }

        protected void ShowConfirmText(string msg, string text, bool translate, SoundManager.Sound sound, int fontSize)
        {
            ShowConfirmText(msg, text, translate, sound, fontSize, null);
        }

        /// <summary>
        /// Every ShowConfirmText overload ends here, so the dialog always runs on a new thread.
        /// When the callback is null nothing is posted back, and the result is dropped.
        /// </summary>
        public void ShowConfirmText(string msg, string text, bool translate, SoundManager.Sound sound, int fontSize, Action<DialogResult> callback)
        {
            Thread thread = new Thread(() =>
            {
                var result = ShowConfirmTextHandler(msg, text, translate, sound, fontSize);
                if(callback != null)
                    Device.BeginInvokeOnMainThread(() =>
                        {
                            callback(result);
                        });
            });
            thread.Start();
        }

        private DialogResult ShowConfirmTextHandler(object o)
        {
            object[] parameters = (object[]) o;
            string msg = (string) parameters[0];
            string text = (string) parameters[1];
            bool translate = (bool) parameters[2];
            SoundManager.Sound sound = (SoundManager.Sound) parameters[3];
            int fontSize = (int) parameters[4];
            return ShowConfirmTextHandler(msg, text, translate, sound, fontSize);
        }
        /// <summary>
        /// The message is translated but the extra text is passed to the OKTEXT dialog as given.
        /// </summary>
        private DialogResult ShowConfirmTextHandler(string msg, string text, bool translate, SoundManager.Sound sound, int fontSize)
        {
            DialogResult result = DialogResult.None;
            try
            {
                AllowOtherPanel(true);
                PlaySound(sound);
                if(translate) msg = Translate(msg);
                result = ConfirmForm.ShowDialog(msg, ConfirmForm.ConfirmType.OKTEXT, text, fontSize);
            }
            catch
            {
                throw;
            }
            finally
            {
                AllowOtherPanel(false);
            }
            return result;
        }

        // yes no confirm msg
        protected void ShowYesNoMsg(string msg)
        {
            ShowYesNoMsg(msg, _TRANSLATE, -1);
        }
        protected void ShowYesNoMsg(string msg, int fontSize)
        {
            ShowYesNoMsg(msg, _TRANSLATE, fontSize);
        }

        protected void ShowYesNoMsg(string msg, bool translate)
        {
            ShowYesNoMsg(msg, translate, SoundManager.Sound.NONE, -1);
        }

        protected void ShowYesNoMsg(string msg, bool translate, int fontSize)
        {
            ShowYesNoMsg(msg, translate, SoundManager.Sound.NONE, fontSize);
        }

        private DialogResult ShowYesNoMsgHandler(object o)
        {
            object[] parameters = (object[]) o;
            string msg = (string) parameters[0];
            bool translate = (bool) parameters[1];
            SoundManager.Sound sound = (SoundManager.Sound) parameters[2];
            int fontSize = (int) parameters[3];
            return ShowYesNoMsgHandler(msg, translate, sound, fontSize);
        }

        /// <summary>
        /// Shared by the blocking yes/no path through ManageSyncEvent and by both callback variants
        /// on their worker threads.
        /// </summary>
        private DialogResult ShowYesNoMsgHandler(string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            DialogResult result = DialogResult.None;
            try
            {
                AllowOtherPanel(true);
                PlaySound(sound);
                if(translate) msg = Translate(msg);
                result = ConfirmForm.ShowDialog(msg, ConfirmForm.ConfirmType.YESNO, fontSize);
            }
            catch(Exception e)
            {
                throw e;
            }
            finally
            {
                AllowOtherPanel(false);
            }
            return result;
        }

        protected void ShowYesNoList(string msg, ArrayList list)
        {
            ShowYesNoList(msg, list, _TRANSLATE, -1);
        }
        protected void ShowYesNoList(string msg, ArrayList list, int fontSize)
        {
            ShowYesNoList(msg, list, _TRANSLATE, fontSize);
        }
        protected void ShowYesNoList(string msg, ArrayList list, bool translate)
        {
            ShowYesNoList(msg, list, translate, SoundManager.Sound.NONE, -1);
        }

        protected void ShowYesNoList(string msg, ArrayList list, bool translate, int fontSize)
        {
            ShowYesNoList(msg, list, translate, SoundManager.Sound.NONE, fontSize);
        }

        protected void ShowYesNoList(string msg, ArrayList list, SoundManager.Sound sound)
        {
            ShowYesNoList(msg, list, _TRANSLATE, sound, -1);
        }

        protected void ShowYesNoList(string msg, ArrayList list, SoundManager.Sound sound, Action<DialogResult, int> callback)
        {
            ShowYesNoList(msg, list, _TRANSLATE, sound, -1, callback);
        }

        protected void ShowYesNoList(string msg, ArrayList list, SoundManager.Sound sound, int fontSize)
        {
            ShowYesNoList(msg, list, _TRANSLATE, sound, fontSize);
        }

        protected void ShowYesNoList(string msg, ArrayList list, bool translate, SoundManager.Sound sound)
        {
            ShowYesNoList(msg, list, translate, sound, -1);
        }

        protected void ShowYesNoList(string msg, ArrayList list, bool translate, SoundManager.Sound sound, int fontSize)
        {
            ShowYesNoList(msg, list, translate, sound, fontSize, null);
        }

        /// <summary>
        /// Like ShowConfirmText, every overload lands here on a new thread. The callback receives
        /// the dialog result together with the index ConfirmForm reports as selected.
        /// </summary>
        public void ShowYesNoList(string msg, ArrayList list, bool translate, SoundManager.Sound sound, int fontSize, Action<DialogResult, int> callback)
        {
            Thread thread = new Thread(() =>
            {
                var result = ShowYesNoListHandler(msg, list, translate, sound, fontSize);
                if(callback != null)
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The selected index is read on the main thread after the dialog has
                        // returned, so it reflects ConfirmForm's state at that moment.
                        callback(result, ConfirmForm.GetSelectedIndex());
                    });
            });
            thread.Start();
        }

        private DialogResult ShowYesNoListHandler(object o)
        {
            object[] parameters = (object[]) o;
            string msg = (string) parameters[0];
            ArrayList list = (ArrayList) parameters[1];
            bool translate = (bool) parameters[2];
            SoundManager.Sound sound = (SoundManager.Sound) parameters[3];
            int fontSize = (int) parameters[4];
            return ShowYesNoListHandler(msg, list, translate, sound, fontSize);
        }
        private DialogResult ShowYesNoListHandler(string msg, ArrayList list, bool translate, SoundManager.Sound sound, int fontSize)
        {
            DialogResult result = DialogResult.None;
            try
            {
                AllowOtherPanel(true);
                PlaySound(sound);
                if(translate) msg = Translate(msg);
                result = ConfirmForm.ShowDialog(msg, ConfirmForm.ConfirmType.YESNOLIST, list, fontSize);
            }
            catch
            {
                throw;
            }
            finally
            {
                AllowOtherPanel(false);
            }
            return result;
        }

        protected void ShowOKList(string msg, ArrayList list)
        {
            ShowOKList(msg, list, _TRANSLATE, -1);
        }
        protected void ShowOKList(string msg, ArrayList list, int fontSize)
        {
            ShowOKList(msg, list, _TRANSLATE, fontSize);
        }
        protected void ShowOKList(string msg, ArrayList list, bool translate)
        {
            ShowOKList(msg, list, translate, SoundManager.Sound.NONE, -1);
        }

        protected void ShowOKList(string msg, ArrayList list, bool translate, int fontSize)
        {
            ShowOKList(msg, list, translate, SoundManager.Sound.NONE, fontSize);
        }

        protected void ShowOKList(string msg, ArrayList list, SoundManager.Sound sound)
        {
            ShowOKList(msg, list, _TRANSLATE, sound, -1);
        }

        protected void ShowOKList(string msg, ArrayList list, SoundManager.Sound sound, int fontSize)
        {
            ShowOKList(msg, list, _TRANSLATE, sound, fontSize);
        }

        protected void ShowOKList(string msg, ArrayList list, bool translate, SoundManager.Sound sound)
        {
            ShowOKList(msg, list, translate, sound, -1);
        }

        protected void ShowOKList(string msg, ArrayList list, bool translate, SoundManager.Sound sound, int fontSize)
        {
            ShowOKList(msg, list, translate, sound, fontSize, null);
        }

        /// <summary>
        /// The callback receives only an index: the selection when the result is OK, and -1 for any
        /// other result, such as a cancelled or failed dialog.
        /// </summary>
        public void ShowOKList(string msg, ArrayList list, bool translate, SoundManager.Sound sound, int fontSize, Action<int> callback)
        {
            Thread thread = new Thread(() =>
            {
                var result = ShowOKListHandler(msg, list, translate, sound, fontSize);
                if(callback != null)
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if(result == DialogResult.OK)
                            callback(ConfirmForm.GetSelectedIndex());
                        else
                            callback(-1);
                    });
            });
            thread.Start();
        }

        private DialogResult ShowOKListHandler(object o)
        {
            object[] parameters = (object[]) o;
            string msg = (string) parameters[0];
            ArrayList list = (ArrayList) parameters[1];
            bool translate = (bool) parameters[2];
            SoundManager.Sound sound = (SoundManager.Sound) parameters[3];
            int fontSize = (int) parameters[4];
            return ShowOKListHandler(msg, list, translate, sound, fontSize);
        }
        private DialogResult ShowOKListHandler(string msg, ArrayList list, bool translate, SoundManager.Sound sound, int fontSize)
        {
            DialogResult result = DialogResult.None;
            try
            {
                AllowOtherPanel(true);
                PlaySound(sound);
                if(translate) msg = Translate(msg);
                result = ConfirmForm.ShowDialog(msg, ConfirmForm.ConfirmType.OKLIST, list, fontSize);
            }
            catch
            {
                throw;
            }
            finally
            {
                AllowOtherPanel(false);
            }
            return result;
        }

        // txt with yes no confirm msg
        protected void ShowYesNoText(string msg, string text)
        {
            ShowYesNoText(msg, text, _TRANSLATE, -1);
        }
        protected void ShowYesNoText(string msg, string text, int fontSize)
        {
            ShowYesNoText(msg, text, _TRANSLATE, fontSize);
        }
        protected void ShowYesNoText(string msg, string text, bool translate)
        {
            ShowYesNoText(msg, text, translate, SoundManager.Sound.NONE, -1);
        }

        protected void ShowYesNoText(string msg, string text, bool translate, int fontSize)
        {
            ShowYesNoText(msg, text, translate, SoundManager.Sound.NONE, fontSize);
        }

        protected void ShowYesNoText(string msg, string text, SoundManager.Sound sound)
        {
            ShowYesNoText(msg, text, _TRANSLATE, sound, -1);
        }
        protected void ShowYesNoText(string msg, string text, SoundManager.Sound sound, int fontSize)
        {
            ShowYesNoText(msg, text, _TRANSLATE, sound, fontSize);
        }
        protected void ShowYesNoText(string msg, string text, bool translate, SoundManager.Sound sound)
        {
            ShowYesNoText(msg, text, translate, sound, -1);
        }

        /// <summary>
        /// Unlike the list and text-confirm variants, this path stays synchronous through
        /// ManageSyncEvent.
        /// </summary>
        protected void ShowYesNoText(string msg, string text, bool translate, SoundManager.Sound sound, int fontSize)
        {
            ManageSyncEvent(ShowYesNoTextHandler, new object[]{ msg, text, translate, sound, fontSize },
                "ShowYesNoTextHandler");
        }

        private DialogResult ShowYesNoTextHandler(object o)
        {
            object[] parameters = (object[]) o;
            string msg = (string) parameters[0];
            string text = (string) parameters[1];
            bool translate = (bool) parameters[2];
            SoundManager.Sound sound = (SoundManager.Sound) parameters[3];
            int fontSize = (int) parameters[4];
            return ShowYesNoTextHandler(msg, text, translate, sound, fontSize);
        }

        private DialogResult ShowYesNoTextHandler(string msg, string text, bool translate, SoundManager.Sound sound, int fontSize)
        {
            DialogResult result = DialogResult.None;
            try
            {
                AllowOtherPanel(true);
                PlaySound(sound);
                if(translate) msg = Translate(msg);
                result = ConfirmForm.ShowDialog(msg, ConfirmForm.ConfirmType.YESNOTEXT, text, fontSize);
            }
            catch
            {
                throw;
            }
            finally
            {
                AllowOtherPanel(false);
            }
            return result;
        }

        // notif wait
        public void ShowNotifWait()
        {
            ManageSyncEvent(ShowNotifWait, "ShowNotifWait");
        }

        public void HideNotifWait()
        {
            ManageSyncEvent(HideNotifWait, "HideNotifWait");
        }

        private void ShowNotifWait(object parameters)
        {
            try
            {
                lock(_notifWaitLock)
                {
                    // Post-increment tests the old value. Starting from 0, the first call shows
                    // "NotifWait" and leaves the counter at 1; a second call only raises it to 2.
                    if(_notifWaitCounter++ == 0)
                        Utility.BeginInvokeOnMainThread(() => ShowNotif("NotifWait"));
                }
            }
            catch(Exception ex)
            {
                Logger.Error("ShowNotifWait() : " + ex);
            }
        }

        protected void ShowNotif(string msg)
        {
            ManageSyncEvent(ShowNotif, new object[]{ msg }, "ShowNotif");
        }

        /// <summary>
        /// Each call undoes one ShowNotifWait, and the notification is hidden only on the last one.
        /// </summary>
        private void HideNotifWait(object parameters)
        {
            try
            {
                lock(_notifWaitLock)
                {
                    // Post-decrement tests the old value. Counter 2 becomes 1 with no hide; 1
                    // becomes 0 and hides; an extra call at 0 goes to -1 and is reset to 0, so
                    // unmatched hides do not build up a debt.
                    if(_notifWaitCounter-- == 1)
                        Utility.BeginInvokeOnMainThread(() => HideNotif());
                    else if(_notifWaitCounter < 0)
                        _notifWaitCounter = 0;
                }
            }
            catch(Exception ex)
            {
                Logger.Error("HideNotifWait() : " + ex);
            }
        }

        protected void HideNotif()
        {
            ManageSyncEvent(HideNotif, "HideNotif");
        }

        public void PlaySound(SoundManager.Sound s)
        {
            PlaySound2(s);
        }

        /// <summary>
        /// Static so code without an instance can play a sound; the instance PlaySound forwards
        /// here.
        /// </summary>
        public static void PlaySound2(SoundManager.Sound s)
        {
            SoundManager.PlaySound(s);
        }

        #region ConfirmForm
        protected void ConfirmFormNotShownEvent()
        {
        }


        protected void ShowConfirmMsg(bool blocking, string msg)
        {
            ShowConfirmMsg(blocking, 0, msg);
        }

        protected void ShowConfirmMsg(string msg)
        {
            ShowConfirmMsg(true, 0, msg);
        }

        protected void ShowConfirmMsg(bool blocking, int buttonDelay, string msg)
        {
            ShowConfirmMsg(blocking, buttonDelay, msg, _TRANSLATE, -1);
        }

        protected void ShowConfirmMsg(int buttonDelay, string msg)
        {
            ShowConfirmMsg(true, buttonDelay, msg, _TRANSLATE, -1);
        }

        protected void ShowConfirmMsg(bool blocking, string msg, int fontSize)
        {
            ShowConfirmMsg(blocking, 0, msg, fontSize);
        }

        protected void ShowConfirmMsg(string msg, int fontSize)
        {
            ShowConfirmMsg(true, 0, msg, fontSize);
        }

        protected void ShowConfirmMsg(bool blocking, int buttonDelay, string msg, int fontSize)
        {
            ShowConfirmMsg(blocking, buttonDelay, msg, _TRANSLATE, fontSize);
        }

        protected void ShowConfirmMsg(int buttonDelay, string msg, int fontSize)
        {
            ShowConfirmMsg(true, buttonDelay, msg, _TRANSLATE, fontSize);
        }

        protected void ShowConfirmMsg(bool blocking, string msg, bool translate)
        {
            ShowConfirmMsg(blocking, 0, msg, translate);
        }

        protected void ShowConfirmMsg(string msg, bool translate)
        {
            ShowConfirmMsg(true, 0, msg, translate);
        }

        protected void ShowConfirmMsg(bool blocking, int buttonDelay, string msg, bool translate)
        {
            ShowConfirmMsg(blocking, buttonDelay, msg, translate, SoundManager.Sound.NONE, -1);
        }

        protected void ShowConfirmMsg(int buttonDelay, string msg, bool translate)
        {
            ShowConfirmMsg(true, buttonDelay, msg, translate, SoundManager.Sound.NONE, -1);
        }

        protected void ShowConfirmMsg(bool blocking, string msg, bool translate, int fontSize)
        {
            ShowConfirmMsg(blocking, 0, msg, translate, fontSize);
        }

        protected void ShowConfirmMsg(string msg, bool translate, int fontSize)
        {
            ShowConfirmMsg(true, 0, msg, translate, fontSize);
        }

        protected void ShowConfirmMsg(bool blocking, int buttonDelay, string msg, bool translate, int fontSize)
        {
            ShowConfirmMsg(blocking, buttonDelay, msg, translate, SoundManager.Sound.NONE, fontSize);
        }

        protected void ShowConfirmMsg(int buttonDelay, string msg, bool translate, int fontSize)
        {
            ShowConfirmMsg(true, buttonDelay, msg, translate, SoundManager.Sound.NONE, fontSize);
        }

        protected void ShowConfirmMsg(bool blocking, string msg, SoundManager.Sound sound)
        {
            ShowConfirmMsg(blocking, 0, msg, sound);
        }

        protected void ShowConfirmMsg(bool blocking, int buttonDelay, string msg, SoundManager.Sound sound)
        {
            ShowConfirmMsg(blocking, buttonDelay, msg, _TRANSLATE, sound, -1);
        }

        protected void ShowConfirmMsg(int buttonDelay, string msg, SoundManager.Sound sound)
        {
            ShowConfirmMsg(true, buttonDelay, msg, _TRANSLATE, sound, -1);
        }

        protected void ShowConfirmMsg(bool blocking, int buttonDelay, string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowConfirmMsg(blocking, buttonDelay, msg, _TRANSLATE, sound, fontSize);
        }

        protected void ShowConfirmMsg(int buttonDelay, string msg, SoundManager.Sound sound, int fontSize)
        {
            ShowConfirmMsg(true, buttonDelay, msg, _TRANSLATE, sound, fontSize);
        }

        protected void ShowConfirmMsg(bool blocking, string msg, bool translate, SoundManager.Sound sound)
        {
            ShowConfirmMsg(blocking, 0, msg, translate, sound);
        }

        protected void ShowConfirmMsg(bool blocking, int buttonDelay, string msg, bool translate, SoundManager.Sound sound)
        {
            ShowConfirmMsg(blocking, buttonDelay, msg, translate, sound, -1);
        }

        protected void ShowConfirmMsg(int buttonDelay, string msg, bool translate, SoundManager.Sound sound)
        {
            ShowConfirmMsg(true, buttonDelay, msg, translate, sound, -1);
        }
        /// <summary>
        /// The same blocking switch as the cancel dialog: the caller either waits through
        /// ManageSyncEvent or returns at once while ShowConfirmMsgThread runs on the pool.
        /// </summary>
        protected void ShowConfirmMsg(bool blocking, int buttonDelay, string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            if(blocking)
            {
                ShowConfirmMsg(buttonDelay, msg, translate, sound, fontSize);
            }
            else
            {
                ThreadHelper.PutInThreadPool(ShowConfirmMsgThread, new object[]{ buttonDelay, msg, translate, sound, fontSize },
                    "ShowConfirmMsgThread");
            }
        }
        protected void ShowConfirmMsg(int buttonDelay, string msg, bool translate, SoundManager.Sound sound, int fontSize)
        {
            ManageSyncEvent(ShowConfirmMsgHandler, new object[]{ buttonDelay, msg, translate, sound, fontSize },
                "ShowConfirmMsgHandler");
        }
        /// <summary>
        /// Unlike the cancel and blocking thread methods, this goes back through ManageSyncEvent
        /// instead of calling the handler directly, then plays the OK sound.
        /// </summary>
        private void ShowConfirmMsgThread(object parameters)
        {
            object[] paramsArray = (object[]) parameters;
            int buttonDelay = (int) paramsArray[0];
            string msg = (string) paramsArray[1];
            bool translate = (bool) paramsArray[2];
            SoundManager.Sound sound = (SoundManager.Sound) paramsArray[3];
            int fontSize = (int) paramsArray[4];

            ShowConfirmMsg(buttonDelay, msg, translate, sound, fontSize);
            PlaySound(SoundManager.Sound.OK);
        }
        private DialogResult ShowConfirmMsgHandler(object o)
        {
            object[] parameters = (object[]) o;
            int buttonDelay = (int) parameters[0];
            string msg = (string) parameters[1];
            bool translate = (bool) parameters[2];
            SoundManager.Sound sound = (SoundManager.Sound) parameters[3];
            int fontSize = (int) parameters[4];
            return ShowConfirmMsgHandler(buttonDelay, msg, translate, sound, fontSize, null);
        }
        /// <summary>
        /// configureHandle is null on the queued path and is the handle setter on the callback path
        /// of ShowConfirmMsg.
        /// </summary>
        private DialogResult ShowConfirmMsgHandler(int buttonDelay, string msg, bool translate, SoundManager.Sound sound, int fontSize, Action<ConfirmFormElement> configureHandle)
        {
            DialogResult result = DialogResult.None;
            try
            {
                AllowOtherPanel(true);
                PlaySound(sound);
                if(translate) msg = Translate(msg);
                result = ConfirmForm.ShowDialog(buttonDelay, msg, ConfirmForm.ConfirmType.OK, fontSize, configureHandle);
            }
            catch(Exception e)
            {
                throw e;
            }
            finally
            {
                AllowOtherPanel(false);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Public, not full screen: the panel is shown at (0,0) and the lock state is left
        /// unchanged.
        /// </summary>
        public void ShowPanel(Panel p)
        {
            ShowPanel(p, false, LockScreenType.NONE, LockType.NONE);
        }

        protected void ShowPanel(Panel p, bool fullScreen)
        {
            ShowPanel(p, 0, 0, fullScreen, LockScreenType.NONE, LockType.NONE);
        }

        /// <summary>
        /// With only a screen type given, the panel is recorded as FORBIDDEN, which
        /// DisableNormalFullScreenPanels leaves in place.
        /// </summary>
        protected void ShowPanel(Panel p, bool fullScreen, LockScreenType lockScreenType)
        {
            ShowPanel(p, 0, 0, fullScreen, lockScreenType, LockType.FORBIDDEN);
        }
        protected void ShowPanel(Panel p, bool fullScreen, LockScreenType lockScreenType, LockType lockType)
        {
            ShowPanel(p, 0, 0, fullScreen, lockScreenType, lockType);
        }

        /// <summary>
        /// Uses the scaled centred offsets; with scale 1, the panel is placed at (20,80).
        /// </summary>
        protected void ShowPanelCenter(Panel p)
        {
            ShowPanel(p, _CENTERED_LEFT, _CENTERED_TOP, false, LockScreenType.NONE, LockType.NONE);
        }
        protected void ShowPanel(Panel p, int x, int y)
        {
            ShowPanel(p, x, y, false, LockScreenType.NONE, LockType.NONE);
        }

        /// <summary>
        /// Every ShowPanel overload ends here; the six values are queued in the order that
        /// ShowPanel(object) unpacks them.
        /// </summary>
        private void ShowPanel(Panel p, int x, int y, bool fullScreen, LockScreenType lockScreenType, LockType lockType)
        {
            ManageSyncEvent(ShowPanel, new object[]{ p, x, y, fullScreen, lockScreenType, lockType }, "ShowPanel");
        }

        /// <summary>
        /// Runs as a queued event. Resize, show, notify, refresh and then record the panel: the
        /// full-screen state is updated only after the panel is visible.
        /// </summary>
        private void ShowPanel(object o)
        {
            object[] parameters = (object[]) o;
            Panel p = (Panel) parameters[0];
            int x = (int) parameters[1];
            int y = (int) parameters[2];
            bool fullScreen = (bool) parameters[3];
            LockScreenType lockScreenType = (LockScreenType) parameters[4];
            LockType lockType = (LockType) parameters[5];

            try
            {
            if(p != null)
            {
                // Only a full-screen call with a real lock is resized and moved; a full-screen
                // call with NONE keeps the caller's x, y and size.
                if(fullScreen && lockScreenType != LockScreenType.NONE)
                {
                    // FULL gives (0,0) and the full screen size, and SEMI_FULL gives the module
                    // offset and _PANEL_SIZE; the caller's coordinates are replaced.
                    int[] position = SetSizeAndGetPosition(p, lockScreenType);
                    x = position[0];
                    y = position[1];
                    
                    // Starts the KillAllExternalProcessThread hook on the pool without waiting for
                    // it, so showing the panel is not delayed.
                    PrepareLockedFullScreen();
                }
                ControlHelper.ShowPanel(p, x, y);
                // The activity is told only once its UI is ready; before that, the notification is
                // skipped, not queued.
                if(MainBinder.IsActivityUIReady)
                    MainBinder.Activity.NotifyShowPanel(p, fullScreen, lockScreenType, lockType);
                Refresh();
                // Runs for any full-screen call, including one with LockScreenType.NONE. Such a
                // panel is still kept in front by the timer but does not make Locked true.
                if(fullScreen)
                    EnableFullScreenPanel(p, lockScreenType, lockType);
            }
            else
            {
                Logger.Debug("ShowPanel : panel null");
            }
            }
            catch(Exception ex)
            {
                Logger.Error("ShowPanel() ERROR : " + ex);
            }
        }

        protected void HidePanel(Panel p)
        {
            ManageSyncEvent(HidePanel, new object[]{ p }, "HidePanel");
        }

        /// <summary>
        /// The lock-state bookkeeping is done first, so the timer cannot bring the panel back after
        /// it is hidden here. A panel that is neither current nor previous is just hidden.
        /// </summary>
        private void HidePanel(object o)
        {
            Panel p = (Panel) ((object[]) o)[0];
            try
            {
                if(p != null)
                {
                    using(_fullScreenPanelLock.Lock())
                    {
                        // Hiding the current panel restores the previous one. Hiding the previous
                        // panel only clears the memory slot, and the current panel stays in front.
                        if(p == _currentFullScreenPanel)
                            DisableFullScreenPanel();
                        else if(p == _previousFullScreenPanel)
                            DisablePreviousFullScreenPanel();
                    }
                    p.Visible = false;
                    p.SendToBack();

                    if(MainBinder.IsActivityUIReady)
                        MainBinder.Activity.NotifyHidePanel(p);
                }
                else
                {
                    Logger.Debug("HidePanel : panel null");
                }
            }
            catch(Exception ex)
            {
                Logger.Error("HidePanel() ERROR : " + ex);
            }
        }

        /// <summary>
        /// Queued so that the DoShowPanelCannotWork override runs with the other UI events; the
        /// base class does nothing.
        /// </summary>
        protected void ShowPanelCannotWork(string labelKey, LockScreenType lockScreenType)
        {
            ManageSyncEvent(ShowPanelCannotWork, new object[]{ labelKey, lockScreenType }, "ShowPanelCannotWork");
        }



        private void ShowPanelCannotWork(object o)
        {
            object[] parameters = (object[]) o;
            string labelKey = (string) parameters[0];
            LockScreenType lockScreenType = (LockScreenType) parameters[1];
            DoShowPanelCannotWork(labelKey, lockScreenType);
        }
        
        protected void HidePanelCannotWork()
        {
            ManageSyncEvent(HidePanelCannotWork, "HidePanelCannotWork");
        }
        private void HidePanelCannotWork(object o)
        {
            DoHidePanelCannotWork();
        }

        /// <summary>
        /// The form timer only hands the work to ThreadHelper.TimerTick, so the panel lock is taken
        /// there and not inside the timer callback.
        /// </summary>
        private void trFullScreenPanel_Tick(object sender, EventArgs e)
        {
            ThreadHelper.TimerTick(FullScreenPanelTick, "FullScreenPanelTick");
        }
        private void FullScreenPanelTick(object o)
        {
            // Enabled is read again because the work may run after AllowOtherPanel or
            // DisableFullScreenPanel switched the timer off.
            if(_trFullScreenPanel.Enabled)
            {
                using(_fullScreenPanelLock.Lock())
                {
                    if(_currentFullScreenPanel != null)
                        _currentFullScreenPanel.BringToFront();
                }
            }
        }
        /// <summary>
        /// The base hook is empty; a subclass overriding KillAllExternalProcessThread runs on a
        /// pool thread, not the UI thread.
        /// </summary>
        private void PrepareLockedFullScreen()
        {
            ThreadHelper.PutInThreadPool(KillAllExternalProcessThread, "KillAllExternalProcessThread");
        }

        /// <summary>
        /// Pass true before a dialog and false after it. true stops the timer and sends the
        /// full-screen panel back; false restarts the timer and brings the panel forward. With no
        /// full-screen panel, nothing changes.
        /// </summary>
        protected void AllowOtherPanel(bool allowed)
        {
            // The change is made only when called off the main thread, and then it is posted
            // there. A call already on the main thread leaves the panel and timer untouched.
            if(InvokeRequired)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    using(_fullScreenPanelLock.Lock())
                    {
                        if(FullScreenPanel)
                        {
                            _trFullScreenPanel.Enabled = !allowed;
                            if(allowed)
                                _currentFullScreenPanel.SendToBack();
                            else
                                _currentFullScreenPanel.BringToFront();
                        }

                    }
                });
            }
        }
        
        /// <summary>
        /// Returns {x, y} and resizes the panel as a side effect. Example at scale 2: SEMI_FULL
        /// gives {0, 52} with _PANEL_SIZE, and FULL gives {0, 0} with _screenSize.
        /// </summary>
        private int[] SetSizeAndGetPosition(Panel panel, LockScreenType lockScreenType)
        {
            int x = 0;
            int y = 0;
            bool fullScreen = false;

            switch(lockScreenType)
            {
                case LockScreenType.FULL:
                    fullScreen = true;
                    break;
                case LockScreenType.SEMI_FULL:
                    x = _MODULE_LEFT;
                    y = _MODULE_TOP;
                    break;
            }
            panel.Size = GetPanelSize(fullScreen);

            return new int[]{x,y};
        }
        /// <summary>
        /// Pushes the current panel into the previous slot, then records the new one. Showing A and
        /// then B leaves B current and A previous; showing C after that drops A.
        /// </summary>
        private void EnableFullScreenPanel(Panel panel, LockScreenType lockScreenType, LockType lockType)
        {
            using(_fullScreenPanelLock.Lock())
            {
                if(FullScreenPanel)
                {
                    _previousLockScreenType = _currentLockScreenType;
                    _previousLockType = _currentLockType;
                    _previousFullScreenPanel = _currentFullScreenPanel;
                }

                _currentLockScreenType = lockScreenType;
                _currentLockType = lockType;
                _currentFullScreenPanel = panel;

                // Turned on unconditionally, even if a dialog had turned it off through
                // AllowOtherPanel.
                _trFullScreenPanel.Enabled = true;
            }
        }
        
        /// <summary>
        /// Pops the previous panel back into the current slot. With B current and A previous,
        /// hiding B makes A current, empties the previous slot and keeps the timer on; hiding A
        /// then turns the timer off.
        /// </summary>
        private void DisableFullScreenPanel()
        {
            using(_fullScreenPanelLock.Lock())
            {
                _currentLockScreenType = _previousLockScreenType;
                _currentLockType = _previousLockType;
                _currentFullScreenPanel = _previousFullScreenPanel;

                DisablePreviousFullScreenPanel();
                // FullScreenPanel reads the restored current panel, so the timer stays on only if
                // a panel was restored.
                _trFullScreenPanel.Enabled = FullScreenPanel;
            }
        }
        private void DisablePreviousFullScreenPanel()
        {
            using(_fullScreenPanelLock.Lock())
            {
                _previousLockScreenType = LockScreenType.NONE;
                _previousLockType = LockType.NONE;
                _previousFullScreenPanel = null;
            }
        }
        /// <summary>
        /// Queued so that the check runs together with the other panel events.
        /// </summary>
        protected void DisableNormalFullScreenPanels()
        {
            ManageSyncEvent(DisableNormalFullScreenPanels, "DisableNormalFullScreenPanels");
        }
        /// <summary>
        /// A pass that finds a NORMAL current panel queues a hide of it and queues another pass; a
        /// pass that finds NONE or FORBIDDEN does nothing, so a FORBIDDEN panel stays.
        /// </summary>
        private void DisableNormalFullScreenPanels(object o)
        {
            using(_fullScreenPanelLock.Lock())
            {
                if(_currentLockType == LockType.NORMAL)
                {
                    // Goes through the protected HidePanel, which queues the hide instead of doing
                    // it inside this lock.
                    HidePanel(_currentFullScreenPanel);
                    DisableNormalFullScreenPanels();
                }
            }
        }
        /// <summary>
        /// true gives _screenSize and false gives _PANEL_SIZE; SetSizeAndGetPosition asks for true
        /// only with FULL.
        /// </summary>
        protected Size GetPanelSize(bool fullScreen)
        {
            if(fullScreen)
                return _screenSize;

            return _PANEL_SIZE;
        }

        protected bool IsLocked()
        {
            return IsLocked(true);
        }
        /// <summary>
        /// Shows the message only when asked to, and returns the lock state either way, so callers
        /// can test silently with false.
        /// </summary>
        protected bool IsLocked(bool showIsLocked)
        {
            bool isLocked = Locked;
            if(isLocked && showIsLocked)
            {
                // The override sees the panel that holds the lock; an empty result falls back to
                // the base text.
                string message = GetLockedMessage(_currentFullScreenPanel);
                if(message == String.Empty)
                    message = GetLockedMessageBase();
                // Passes translate false because both message sources are already translated.
                // Being blocking, the call goes through ManageSyncEvent before the OK sound plays.
                ShowConfirmMsg(message, false, SoundManager.Sound.ERROR);
                PlaySound(SoundManager.Sound.OK);
            }
            return isLocked;
        }

        /// <summary>
        /// With the base Translate returning the key unchanged, the result is the key itself. The
        /// English sentence is used only when an overriding Translate returns an empty string.
        /// </summary>
        private string GetLockedMessageBase()
        {
            string key = "PDAIsLocked";
            string msg = Translate(key);
            if(msg == String.Empty)
                msg = "The pda is locked, you can't access to this functionality.";

            return msg;
        }

        protected void HideButton(params Button[] buttons)
        {
            foreach(Button b in buttons)
                b.Visible = false;
        }

        /// <summary>
        /// The base version returns the key as is; every dialog handler calls it when translate is
        /// true, so a subclass override supplies the actual text.
        /// </summary>
        public virtual string Translate(string key)
        {
            return key;
        }
        /// <summary>
        /// Empty hooks for subclasses. ShowPanel starts KillAllExternalProcessThread on a pool
        /// thread, while the others are reached through queued events.
        /// </summary>
        protected virtual void KillAllExternalProcessThread(object param) { }
        protected virtual void DoShowPanelCannotWork(string labelKey, LockScreenType lockScreenType) { }
        protected virtual void DoHidePanelCannotWork() { }
        protected virtual string GetLockedMessage(Panel fullScreenPanel) { return GetLockedMessageBase(); }
        /// <summary>
        /// Reached through the protected ShowNotif(string) and HideNotif(). The base class displays
        /// nothing, so ShowNotifWait only updates its counter.
        /// </summary>
        protected virtual void ShowNotif(object o) { }
        protected virtual void HideNotif(object parameters) { }


        public virtual void SetTitle(string title) {}

        /// <summary>
        /// The setter changes the static field, so assigning through any instance replaces the
        /// binder for all of them.
        /// </summary>
        public MainBinder MainBinder
        {
            get
            {
                return _mainBinder;
            }
            set
            {
                _mainBinder = value;
            }
        }
        public bool IsLoaded { get { return _isLoaded; } set { _isLoaded = value; } }
        /// <summary>
        /// Hides the notification before stopping the service; HideNotif is queued through
        /// ManageSyncEvent, so it may run after StopSelf returns.
        /// </summary>
        public void Close()
        {
            HideNotif();
            StopSelf();
        }
        /// <summary>
        /// Replaces the static binder on each bind and returns it at once. The wait for the
        /// activity runs on a separate thread so that OnBind is not blocked.
        /// </summary>
        public override Android.OS.IBinder OnBind(Android.Content.Intent intent)
        {
            _mainBinder = new MainBinder(this);
            Thread objThread = new Thread(() => WaitBound());
            objThread.Start();
            return _mainBinder;
        }
        /// <summary>
        /// Polls every 100 ms until the activity reports that it is bound, and only logs when that
        /// happens; it has no timeout.
        /// </summary>
        public void WaitBound()
        {
            while(!_mainBinder.IsActivityBound)
            {
                Thread.Sleep(100);
            }
            Logger.Debug("activity and service binded");
        }

        /// <summary>
        /// Decides whether AllowOtherPanel posts its work or skips it.
        /// </summary>
        public bool InvokeRequired { get { return Utility.InvokeRequired; } }
        /// <summary>
        /// Safe to call before OnBind or before the activity UI is ready; in those cases it does
        /// nothing.
        /// </summary>
        public void Refresh()
        {
            if(_mainBinder != null && _mainBinder.IsActivityUIReady)
                _mainBinder.Activity.Refresh();
        }
        public object Invoke(Delegate method, params object[] args)
        {
            return Utility.Invoke(method, args);
        }
        /// <summary>
        /// The base Service setup runs first, then the one-time load.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();
            InvokableForm_Load(this, new EventArgs());
        }

        #region InvokableForm
        /// <summary>
        /// Form-compatible members: BackColor, Name and Controls store values, while Size, Location
        /// and the scaling properties ignore writes and return zero or fixed values.
        /// </summary>
        private Color _backColor = Color.Black;
        public Color BackColor { get { return _backColor; } set { _backColor = value; } }
        public Size Size { get { return new Size(0,0); } set { } }
        public Point Location { get { return new Point(0, 0); } set { } }
        private string _name = "";
        public string Name { get { return _name; } set { _name = value; } }
        private ControlCollection _controls = new ControlCollection();
        public ControlCollection Controls { get { return _controls; } set { _controls = value; } }
        public SizeF AutoScaleDimensions { get { return new SizeF(0, 0); } set { } }
        public AutoScaleMode AutoScaleMode { get { return AutoScaleMode.Dpi; } set { } }
        public void SuspendLayout()
        { }
        public void ResumeLayout()
        { }
        public void ResumeLayout(bool performLayout)
        { ResumeLayout(); }
        /// <summary>
        /// Update maps to Refresh, so it redraws through the activity only when the binder reports
        /// the UI ready.
        /// </summary>
        public void Update()
        { Refresh(); }
        public void SendToBack()
        { }
        public void BringToFront()
        { }
        #endregion
		
		
		 /// <summary>
		 /// Empty virtual hooks for subclasses; the source string lets an override tell callers
		 /// apart.
		 /// </summary>
		 public virtual void ShowWaiting(string source) { }
        public virtual void HideWaiting(string source) { }
    }
}
