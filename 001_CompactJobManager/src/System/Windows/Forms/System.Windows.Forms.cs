/*
 * Provides Windows Forms-style types built on Xamarin.Forms views and Device timers. Controls wrap
 * Xamarin.Forms elements, while many layout properties such as Size and Location report fixed zero
 * values and discard assignments. Control and ControlContainer let panels share one grid cell, and
 * BringToFront shows one panel while hiding the rest. Form.ShowDialog blocks a background thread
 * until DialogResult leaves None, and raising Finished shortens each wait. Timer drives Tick
 * through Device.StartTimer and restarts itself when its interval changes.
 */
using Xamarin.Forms;

namespace System.Windows.Forms
{
    #region EventHandlerDisplay
    public class DialogResultEventArgs : EventArgs
    {
        public DialogResult DialogResult;
        public DialogResultEventArgs(DialogResult dialogResult)
        {
            DialogResult = dialogResult;
        }
    }
    /// <summary>
    /// Reports a dialog result asynchronously: SetResult raises OnFinished with the result wrapped
    /// in DialogResultEventArgs. When no handler is attached, it does nothing.
    /// </summary>
    public class DialogResultAsync
    {
        public DialogResultEventHandler OnFinished;
        public void SetResult(DialogResult dialogResult)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot leave a null to invoke.
            var handler = OnFinished;

            if (handler != null)
            {
                handler(this, new DialogResultEventArgs(dialogResult));
            }
        }
    }
    #endregion

    public class KeyEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The platform timer keeps calling OnTick for as long as OnTick returns true. Enabled and
    /// Interval therefore only change flags, and the running callback decides whether to continue
    /// or restart.
    /// </summary>
    public class Timer
    {
        /// <summary>
        /// Set when Interval changes while the timer is enabled. The next tick then starts a new
        /// platform timer with the new interval and ends the old one.
        /// </summary>
        public bool _intervalChangedNeedRestart = false;
        /// <summary>
        /// True while a platform callback is scheduled. It stops a second timer from starting when
        /// Enabled goes from false back to true before the pending tick has run.
        /// </summary>
        public bool _running = false;

        public EventHandler Tick;
        bool _enabled=false;
        /// <summary>
        /// Only a false-to-true change can start a timer, and only when none is still running.
        /// Every other assignment just stores the value, and disabling takes effect when the next
        /// tick returns false.
        /// </summary>
        public bool Enabled { get { return _enabled; } set { if (value && (_enabled == false)) { _enabled = true; if (_running == false) { _running = true; Device.StartTimer(new TimeSpan(0, 0, 0, 0, _interval), OnTick); }} else _enabled = value; } }

        int _interval = 100;
        /// <summary>
        /// While disabled, the new interval is used the next time a timer starts. Example: changing
        /// 100 to 500 while enabled gives one more tick after 100 ms, then ticks every 500 ms.
        /// </summary>
        public int Interval { get { return _interval; } set { if (_interval != value && _enabled) _intervalChangedNeedRestart = true; _interval = value; } }
        public Timer() { _interval = 100; }

        protected bool OnTick()
        {
            if (_enabled && Tick != null)
                Tick(this, EventArgs.Empty);
            // The restart check runs after Tick, so a Tick handler that changes Interval already
            // affects the next period.
            if (_enabled && _intervalChangedNeedRestart)
            {
                _intervalChangedNeedRestart = false;
                Device.StartTimer(new TimeSpan(0, 0, 0, 0, _interval), OnTick);
                // Returning false ends the old platform timer, so only the newly started one keeps
                // ticking.
                return false;
            }
            else
            {
                // Once disabled, clearing _running lets a later Enabled = true start a fresh
                // timer.
                _running = _enabled;
                return _enabled;
            }
        }
    }
    public class WebBrowser : CompactUtilities.HybridWebBrowser, ITranslatableControl
    {
        private new object _tag = ""; public object Tag { get { return _tag; } set { _tag = value; } }
        public string _text = "";
        public string Text { get { return _text; } set { _text = value; } }
        private bool _enableScrollArrows = true;
        public bool EnableScrollArrows { get { return _enableScrollArrows; } set { _enableScrollArrows = value; } }
        /// <summary>
        /// Location and Size always report zero and ignore assignments.
        /// </summary>
        public Drawing.Point Location { get { return new Drawing.Point(0, 0); } set { } }
        public Drawing.Size Size { get { return new Drawing.Size(0, 0); } set { } }

        public WebBrowser()
        {

        }
    }

    public class Panel : Control
    {
        public EventHandler OnBringToFront;

        /// <summary>
        /// Shows this panel through its container first, which hides its sibling panels, and then
        /// notifies OnBringToFront subscribers.
        /// </summary>
        public override void BringToFront ()
        {
            base.BringToFront();
            EventHandler onBringToFront = OnBringToFront;
            if (onBringToFront != null)
            {
                onBringToFront(this, EventArgs.Empty);
            }
        }
    }

    public class UserControl : Control
    {

    }

    /// <summary>
    /// Clickable picture built on the Xamarin.Forms Image view: a tap gesture raises Click, and the
    /// image is scaled with AspectFit.
    /// </summary>
    public class PictureBox : Image, ITranslatableControl
    {
        public EventHandler Click;

        private string _name; public string Name { get { return _name; } set { _name = value; } }

        public int TabIndex;
        public string _text = ""; public string Text { get { return _text; } set { _text = value; } }

        private Drawing.Color _backColor = Drawing.Color.Black; public Drawing.Color BackColor { get { return _backColor; } set { _backColor = value; } }

        public PictureBox()
        {
            GestureRecognizers.Add(new TapGestureRecognizer(OnTap));
            Aspect = Aspect.AspectFit;
        }

        private string _filePath = "";

        /// <summary>
        /// When AvoidDoubleClick is on, a tap disables the picture until the delayed re-enable
        /// below, so further taps in that window are ignored. The picture drops to 0.2 opacity and
        /// a 250 ms fade back to full starts without being awaited. Click is raised while the fade
        /// is still running.
        /// </summary>
        public async void OnTap(View parent)
        {
            if (Enabled)
            {
                if (_avoidDoubleClick)
                    Enabled = false;
                Opacity = 0.2;
                this.FadeTo(1, 250);
                EventHandler onClick = Click;
                if (onClick != null)
                {
                    onClick(this, EventArgs.Empty);
                }
                if (_avoidDoubleClick)
                {
                    // The 500 ms delay runs on its own thread so the main thread is not blocked.
                    // The re-enable is posted back to the main thread, where the view is updated.
                    System.Threading.Thread th = new System.Threading.Thread(delegate ()
                    {
                        System.Threading.Thread.Sleep(500);
                        CompactUtilities.Utility.BeginInvokeOnMainThread(delegate ()
                        {
                            Enabled = true;
                        });
                    });
                    th.Start();
                }
            }
        }



        public string Path { get { return _filePath; } }

        /// <summary>
        /// Keeps the path next to Source because Path reads it back later. Assigning Source
        /// directly would leave Path holding the old value.
        /// </summary>
        public void SetSourceWithPath(string path)
        {
            Source = path;
            _filePath = path;
        }

        private bool _avoidDoubleClick = true;
        public bool AvoidDoubleClick { get { return _avoidDoubleClick; } set { _avoidDoubleClick = value; } }

        public bool Enabled
        {
            get
            {
                return (IsEnabled);
            }
            set
            {
                IsEnabled = value;
            }
        }

        private object _tag = "";
        public new object Tag { get { return _tag; } set { _tag = value; } }

        public new Drawing.Size Size
        {
            get
            {
                return new Drawing.Size(0, 0);
            }
            set
            {
            }
        }

        public new Drawing.Point Location
        {
            get
            {
                return new Drawing.Point(0, 0);
            }
            set
            {
            }
        }

        /// <summary>
        /// Always reports StretchImage and ignores assignments. The scaling actually applied is the
        /// AspectFit set in the constructor.
        /// </summary>
        public PictureBoxSizeMode SizeMode
        {
            get
            {
                return PictureBoxSizeMode.StretchImage;
            }
            set
            {
            }
        }

        private Drawing.Image _image;
        public new Drawing.Image Image { get { return _image; } set { _image = value; } }
        public new bool Visible { get { return IsVisible; } set { IsVisible = value; } }
    }


    /// <summary>
    /// Drop-down built on the Xamarin.Forms Picker. Text, Tag, Font, Size and Location are kept on
    /// this object and are not passed to the picker.
    /// </summary>
    public class ComboBox : Picker, ITranslatableControl
    {
        /// <summary>
        /// Backs the TextColor property below, which hides the picker's own one. It defaults to
        /// black until the constructor applies the style color.
        /// </summary>
        public static readonly BindableProperty _textColorProperty = BindableProperty.Create<ComboBox, Color>(p => p.TextColor, Color.Black);

        private string _name; public string Name { get { return _name; } set { _name = value; } }

        public int TabIndex;
        public string _text = ""; public new string Text { get { return _text; } set { _text = value; } }


        public new Color TextColor
        {
            set { SetValue(_textColorProperty, value); }
            get { return (Color)GetValue(_textColorProperty); }
        }


        private object _tag = "";
        public new object Tag { get { return _tag; } set { _tag = value; } }

        public new bool Visible { get {
                return IsVisible;
            } set {
                IsVisible = value;
            } }

        public ComboBox()
        {
            TextColor = CompactStyles.Colors.DataTitleText;
        }

        private Drawing.Font _font = new Drawing.Font("", 10f, Drawing.FontStyle.Bold);

        public Drawing.Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }

        public new Drawing.Size Size
        {
            get
            {
                return new Drawing.Size(0, 0);
            }
            set
            {
            }
        }

        public new Drawing.Point Location
        {
            get
            {
                return new Drawing.Point(0, 0);
            }
            set
            {
            }
        }
    }

    /// <summary>
    /// Text field made of three views: a single-line Entry, a multi-line Editor, and a read-only
    /// Label inside a padded ScrollView. ReadOnly is checked first and then Multiline to pick the
    /// active view. TextView is worked out on each read, so it changes as soon as either flag
    /// changes.
    /// </summary>
    public class TextBoxBase: ITranslatableControl
    {
        private string _name; public string Name { get { return _name; } set { _name = value; } }

        private object _tag; public object Tag { get { return _tag; } set { _tag = value; } }

        protected Entry      _singleLineTextBox;
        protected Editor   _mutliLineTextBox;
        protected Label _readonlyLabel;
        protected ScrollView _readonlyTextBox;

        private bool _multiLine;
        public bool Multiline { get { return _multiLine; } set { _multiLine = value; } }

        public TextBoxBase()
        {
            _singleLineTextBox = new Entry { Text = "" };
            _mutliLineTextBox = new Editor {Text = "" };

            _readonlyLabel = new Label { Text = "", HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, LineBreakMode = LineBreakMode.WordWrap };
            _readonlyTextBox = new ScrollView { Padding = 10 };
            _tag = "";
            _readonlyTextBox.Content = _readonlyLabel;
        }

        /// <summary>
        /// Ignores ReadOnly and returns whichever editable view matches Multiline.
        /// </summary>
        public InputView InputView
        {
            get
            {
                if (Multiline)
                    return _mutliLineTextBox;
                else
                    return _singleLineTextBox;
            }
        }

        /// <summary>
        /// Any assignment applies the large font to the read-only label only; the assigned value is
        /// not read.
        /// </summary>
        public bool LargeFont {
            set {
                _readonlyLabel.BaseFont = CompactUtilities.Utility.GetLargeFont();
            }
        }

        /// <summary>
        /// Reads and writes only the active view. After ReadOnly or Multiline changes, the newly
        /// active view keeps whatever color it had.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                if (ReadOnly)
                    return _readonlyTextBox.BackgroundColor;
                else if (Multiline)
                    return _mutliLineTextBox.BackgroundColor;
                else
                    return _singleLineTextBox.BackgroundColor;
            }
            set
            {
                if (ReadOnly)
                    _readonlyTextBox.BackgroundColor = value;
                else if (Multiline)
                    _mutliLineTextBox.BackgroundColor = value;
                else
                    _singleLineTextBox.BackgroundColor = value;
            }
        }

        public View TextView
        {
            get
            {
                if (ReadOnly)
                    return _readonlyTextBox;
                else if (Multiline)
                    return _mutliLineTextBox;
                else
                    return _singleLineTextBox;
            }
        }

        #region cas general c.a.d utilisable par tous
        public string Text
        {
            // Writes the value into all three views so a later mode switch shows the same text. It
            // also resets the stored selection to the start.
            set
            {
                SelectionStart = 0;
                SelectionLength = 0;

                _mutliLineTextBox.Text = value;
                _singleLineTextBox.Text = value;
                _readonlyLabel.Text = value;
            }

            // Reads from the active view and trims surrounding whitespace, so setting " ab " and
            // reading it back gives "ab".
            get
            {
                if (ReadOnly)
                    return _readonlyLabel.Text.Trim();
                else if (Multiline)
                    return _mutliLineTextBox.Text.Trim();
                else
                    return _singleLineTextBox.Text.Trim();
            }
        }

        private bool _readOnly;
        public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; } }

        /// <summary>
        /// Selection values are only stored on this object and are never applied to the Entry or
        /// Editor.
        /// </summary>
        public int _selectionStart;

        public int SelectionStart { get { return _selectionStart; } set { _selectionStart = value; } }

        public int _selectionLength;

        public int SelectionLength { get { return _selectionLength; } set { _selectionLength = value; } }

        public void ScrollToCaret()
        {
        }
        #endregion

        /// <summary>
        /// Does nothing when ReadOnly is set; otherwise it focuses the editable view that matches
        /// Multiline.
        /// </summary>
        public void Focus()
        {
            if (!ReadOnly)
            {
                if (Multiline)
                {
                    _mutliLineTextBox.Focus();
                }
                else
                {
                    _singleLineTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Only stored on this object; the Entry and Editor are not given this limit.
        /// </summary>
        int _maxLength = 0;

        public int MaxLength
        {
            get
            {
                return _maxLength;
            }

            set
            {
                _maxLength = value;
            }
        }
    }


    public class TextBox : TextBoxBase
    {
        Drawing.Color _backColor = Drawing.Color.Black; public Drawing.Color BackColor { get { return _backColor; } set { _backColor = value; } }

        public string Name = "";
        new object _tag = "";
        private Drawing.Font _font = new Drawing.Font("", 10f, Drawing.FontStyle.Bold);

        /// <summary>
        /// Sets the keyboard on both editable views so it stays in place when Multiline switches.
        /// </summary>
        public void SetKeyboard(Keyboard keyboard)
        {
                _mutliLineTextBox.Keyboard = keyboard;
                _singleLineTextBox.Keyboard = keyboard;
        }

        public EventHandler GotFocus;
        public EventHandler LostFocus;
        public int TabIndex;

        public new Drawing.Size Size
        {
            get
            {
                return new Drawing.Size(0, 0);
            }
            set
            {
            }
        }

        public new Drawing.Point Location
        {
            get
            {
                return new Drawing.Point(0, 0);
            }
            set
            {
            }
        }

        public new object Tag { get { return _tag; } set { _tag = value; } }

        public new Drawing.Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }

        /// <summary>
        /// Writes to all three views but reads only the active one, so visibility is the same in
        /// every mode.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return this.TextView.IsVisible;
            }
            set
            {
                _singleLineTextBox.IsVisible = value;
                _mutliLineTextBox.IsVisible = value;
                _readonlyTextBox.IsVisible = value;
            }
        }

        /// <summary>
        /// Reports focus of the active view only, so a read-only box reports its ScrollView.
        /// </summary>
        public new bool Focused
        {
            get
            {
                return this.TextView.IsFocused;
            }
        }

        private ScrollBars _scrollBars;
        public ScrollBars ScrollBars { get { return _scrollBars; } set { _scrollBars = value; } }

        /// <summary>
        /// Like Visible, this writes to all three views and reads only the active one.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return this.TextView.IsEnabled;
            }
            set
            {
                _singleLineTextBox.IsEnabled = value;
                _mutliLineTextBox.IsEnabled = value;
                _readonlyTextBox.IsEnabled = value;
            }
        }

        private HorizontalAlignment _textAlign;

        public HorizontalAlignment TextAlign
        {
            set
            {
                _textAlign = value;
            }
            get
            {
                return _textAlign;
            }
        }
    };

    /// <summary>
    /// Images are kept in an untyped ArrayList. ImageSize defaults to 26 by 26 and is not read by
    /// this class.
    /// </summary>
    public class ImageList : ITranslatableControl
    {
        public System.Collections.ArrayList _images = new Collections.ArrayList(); public System.Collections.ArrayList Images { get { return _images; } set { _images = value; } }
        public Drawing.Size ImageSize = new Drawing.Size(26, 26);
        private string _name; public new string Name { get { return _name; } set { _name = value; } }
        public string _text = ""; public new string Text { get { return _text; } set { _text = value; } }
        private object _tag = ""; public new object Tag { get { return _tag; } set { _tag = value; } }

    }

    /// <summary>
    /// Every scroll property reports a fixed value and ignores assignments. Only Text and Tag keep
    /// what is set, and this class never raises ValueChanged.
    /// </summary>
    public class VScrollBar : ITranslatableControl
    {
        public EventHandler ValueChanged;

        public int TabIndex;
        public int LargeChange { get { return 0; } set { } }
        public new Drawing.Point Location { get { return new Drawing.Point(0, 0); } set { } }
        public new Drawing.Size Size { get { return new Drawing.Size(0, 0); } set { } }
        public new int Height { get { return 0; } set { } }
        public new string Name { get { return ""; } set { } }
        public new int Maximum { get { return 0; } set { } }
        public new int Value { get { return 0; } set { } }
        public string _text = ""; public string Text { get { return _text; } set { _text = value; } }
        public new bool Visible { get { return true; } set { } }
        private object _tag = ""; public object Tag { get { return _tag; } set { _tag = value; } }
    }

    public class Form : Control
    {
        #region visible or not
        public object ClientSize;
        public bool ControlBox;
        public FormBorderStyle FormBorderStyle;
        public FormWindowState WindowState = FormWindowState.Maximized;
        public bool MinimizeBox;
        #endregion

        public EventHandler Load;
        public EventHandler Finished;

        DialogResult _result;
        protected int _screenScale = 1;

        /// <summary>
        /// Subscribing OnFinish here means raising Finished wakes a pending ShowDialog wait.
        /// screenScale is stored for subclasses.
        /// </summary>
        public Form(int screenScale) {
            _screenScale = screenScale;
            Finished += OnFinish;
        }

        public DialogResult DialogResult { get { return _result; } set { _result = value; } }

        /// <summary>
        /// Runs the blocking ShowDialog on a new thread and posts its result to OnFinishedCallback
        /// on the main thread. It returns None at once, so callers get the real result only through
        /// the callback.
        /// </summary>
        public DialogResult ShowDialog(Action<DialogResult> OnFinishedCallback)
        {
            System.Threading.Thread th = new System.Threading.Thread(delegate ()
            {
                var result = ShowDialog();
                Device.BeginInvokeOnMainThread(delegate ()
                {
                    if (OnFinishedCallback != null)
                    {
                        OnFinishedCallback(result);
                    }
                });
            });
            th.Start();
            return DialogResult.None;
        }

        /// <summary>
        /// Upper bound in milliseconds for each wait, so DialogResult is re-checked at least every
        /// 100 ms even if Finished is never raised.
        /// </summary>
        int _waitEventTimeout = 100;
        System.Threading.ManualResetEvent _waitEventDone = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// Resets the result to None, then runs the Load handlers on the main thread before
        /// deciding whether to block.
        /// </summary>
        public DialogResult ShowDialog()
        {
            DialogResult = DialogResult.None;

            EventHandler handler = Load;
            if (handler != null)
                CompactUtilities.Utility.InvokeOnMainThread(delegate{ handler(this, EventArgs.Empty); });

            // Blocking on the main thread would stall the UI, so the result is returned at once:
            // whatever Load set, otherwise None.
            if (CompactUtilities.Utility.InvokeRequired == false)
            {
                return DialogResult;
            }
            else
            {
                // Clearing the event keeps a Set left over from an earlier dialog from making the
                // waits return immediately.
                _waitEventDone.Reset();

                // need to block
                int i = 0;
                // Only a DialogResult other than None ends the loop; Finished only cuts the
                // current wait short. A message is logged when the pre-increment i is 0, 300, 600
                // and so on, printing 1, 301, 601. At the 100 ms timeout that is roughly once
                // every 30 seconds.
                while (DialogResult == DialogResult.None) // wait for the _waitEventDone handler to set
                {
                    if (i++ % 300 == 0) 
                        CompactLogManager.Logger.Debug("Waiting Dialog result - " + i);
                    
                    _waitEventDone.WaitOne(_waitEventTimeout);
                }

            }
            return DialogResult;
        }

        public void OnFinish(object sender, EventArgs EventArgs)
        {
            _waitEventDone.Set();
        }
    }

	public class ControlCollection : System.Collections.Generic.List<ITranslatableControl>
	{
		public ControlCollection()
		{
		}
	}

	/// <summary>
	/// Single-cell grid that stacks every added control in cell 0,0 and shows one at a time.
	/// </summary>
	public class ControlContainer : Grid
	{
		public ControlContainer()
		{
			Padding = 0;
			RowSpacing = 0;
			ColumnSpacing = 0;
			// One star-sized row and one star-sized column make the single cell fill the whole
			// grid.
			RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) }); // row 0
			ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) }); // column0, big
		}

		/// <summary>
		/// Controls are added hidden, and one already present is skipped, so assigning the same
		/// container twice does not duplicate a child.
		/// </summary>
		public void Add(Control control)
		{
			if (!Children.Contains(control))
			{
				control.Visible = false;
				Children.Add(control, 0, 0);
			}
		}

		/// <summary>
		/// Makes the given control visible and hides every other child. Passing a control that is
		/// not in the grid leaves all children hidden.
		/// </summary>
		public void Show(Control control)
		{
			foreach (View child in Children)
			{
			    (child as Control).Visible = (child == control) ? true : false;
			}
		}

		/// <summary>
		/// Returns the first visible child as a Panel, or null when every child is hidden.
		/// </summary>
		public Panel GetShownPanel()
		{
			foreach (View child in Children)
			{
				if (child.IsVisible)
				{
					return (Panel)child;
				}
			}

			return null;
		}
	}

	public class Control : ContentView, ITranslatableControl, IControlList
	{
		ControlContainer _container;

		public bool AutoScroll;

		public Control()
		{
		}

        /// <summary>
        /// Exceptions from the base parent-change handling are logged and not passed on to the code
        /// that changed the parent.
        /// </summary>
        protected override void OnParentSet()
        {
            try
            {
                base.OnParentSet();
            } catch (Exception e)
            {
                CompactLogManager.Logger.Error("Control OnParentSet error : " + e.ToString());
            }
        }

            /// <summary>
            /// Setting the container also adds this control to it, hidden. The setter does not
            /// remove the control from a previous container.
            /// </summary>
            public ControlContainer Container { get { return _container; } set {
				_container = value;
				_container.Add(this);
			} }

		/// <summary>
		/// Becomes true once a container has been assigned and stays true after that.
		/// </summary>
		public bool Initialized
		{
			get
			{
				return (_container != null);
			}
		}

        Drawing.Color _backColor = Drawing.Color.Black; public Drawing.Color BackColor { get { return _backColor; } set { _backColor = value; } }

        public string _text = ""; public string Text { get { return _text; } set { _text = value; } }
        private object _tag = ""; public new object Tag { get { return _tag; } set { _tag = value; } }
        public new Drawing.Size Size
        {
            get
            {
                return new Drawing.Size(0, 0);
            }
            set
            {
            }
        }

        public new Drawing.Point Location
        {
            get
            {
                return new Drawing.Point(0, 0);
            }
            set
            {
            }
        }

        string _name = ""; public string Name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// A plain list: adding a control here does not place it in the visual tree.
        /// </summary>
        ControlCollection _controls = new ControlCollection(); public ControlCollection Controls { get { return _controls; } set { _controls = value; } }
        public Drawing.SizeF AutoScaleDimensions
        {
            get
            {
                return new Drawing.SizeF(0.0f, 0.0f);
            }
            set
            {
            }
        }

        public AutoScaleMode AutoScaleMode
        {
            get
            {
                return AutoScaleMode.Dpi;
            }
            set
            {
            }
        }

        public bool Enabled { get { return this.IsEnabled; } set { this.IsEnabled = value; } }
        public new bool Visible { get { return IsVisible; } set {
                IsVisible = value;
            } }

        public new bool Focused { get { return IsFocused; } }
        /// <summary>
        /// Truncates the double layout height to an int, so 120.7 becomes 120. Width below does the
        /// same.
        /// </summary>
        public new int Height { get { return (int) base.Height;  } }
        public new int Width { get { return (int)base.Width; } }

        bool _layoutSuspended = false;
        bool _visibleBeforeSuspend = true;

        /// <summary>
        /// Hides the control and records its visibility only on the first call. Two SuspendLayout
        /// calls on a visible control therefore still restore it as visible. Calls are not counted,
        /// so one ResumeLayout ends any number of suspends.
        /// </summary>
        public void SuspendLayout()
        {
            if (!_layoutSuspended)
            {
                _visibleBeforeSuspend = IsVisible;
                _layoutSuspended = true;
            }
            IsVisible = false;
        }

        /// <summary>
        /// Does nothing unless a suspend is active, so calling it twice does not change visibility
        /// the second time.
        /// </summary>
        public void ResumeLayout()
        {
            if (_layoutSuspended)
            {
                _layoutSuspended = false;
                IsVisible = _visibleBeforeSuspend;
            }
		}
        /// <summary>
        /// performLayout is ignored; this behaves exactly like the overload without it.
        /// </summary>
        public void ResumeLayout(Boolean performLayout)
        {
            ResumeLayout();
        }

        public void Update()
        {
            Refresh();
        }
        /// <summary>
        /// Only hides the control; it does not change its position in the container.
        /// </summary>
        public void SendToBack()
        {
            Visible = false;
        }

        /// <summary>
        /// Shows this control through its container, which hides every sibling. Without a container
        /// nothing changes.
        /// </summary>
        public virtual void BringToFront()
        {
			if (Container != null)
			{
				Container.Show(this);
			}
        }

        /// <summary>
        /// Turns visibility off and back to its earlier value, so the view is hidden and shown
        /// again while its final visibility stays the same.
        /// </summary>
        public void Refresh()
        {
            bool wasVisible = Visible;
            Visible = false;
            Visible = wasVisible;
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
