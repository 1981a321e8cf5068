/*
 * Builds a login screen with five entry rows (driver, password, vehicle, trailer, trip), each
 * shown or hidden by constructor flags, with the shown rows packed upward in fixed 50-unit steps.
 * The constructor creates the controls, hosts them in a stack inside the toolbar grid, and then
 * calls Configure, which stores the flags that all later focus logic reads. Text arrives either
 * from the on-screen keyboard buttons or from Scan. Both paths then move focus to the next enabled
 * row through a shared focus index. The forward button trims the entries and exits with a reason,
 * after which callers read or restore the five values as an object array.
 */
using CompactFormManager;
using CompactLogManager;
using CompactStyles;
using CompactUtilities;
using System;
using System.Drawing;
using System.Windows.Forms;
using Xamarin.Forms;

namespace CompactModuleManager {
    /// <summary>
    /// Implementing IScannableModule lets scanner input reach this screen through Scan, which
    /// writes into whichever visible row currently has focus.
    /// </summary>
    public class LoginModule : ModuleBase, IScannableModule {

        /// <summary>
        /// FWD is the only reason, set when the forward icon is tapped.
        /// </summary>
        public enum ExitReasonEnum {
            FWD
        }

        /// <summary>
        /// Each member's ordinal is the index into _LOGIN_ROWS, so FIRST maps to y=0 and FIFTH maps
        /// to y=200.
        /// </summary>
        protected enum LoginRow { FIRST, SECOND, THIRD, FOURTH, FIFTH };

        /// <summary>
        /// Absolute position of panels in the stack layout rows
        /// </summary>
        protected const int _LOGIN_FIRST_ROW = 0;
        protected const int _LOGIN_SECOND_ROW = 50;
        protected const int _LOGIN_THIRD_ROW = 100;
        protected const int _LOGIN_FOURTH_ROW = 150;
        protected const int _LOGIN_FIFTH_ROW = 200;
        /// <summary>
        /// There are five entries to match the five LoginRow values and the five panels, so even
        /// with every row enabled the index never goes past 4.
        /// </summary>
        protected int[] _LOGIN_ROWS = { _LOGIN_FIRST_ROW, _LOGIN_SECOND_ROW, _LOGIN_THIRD_ROW, _LOGIN_FOURTH_ROW, _LOGIN_FIFTH_ROW };

        /// <summary>
        /// Shown panels are appended here in the order Show is called, so the stack order follows
        /// the fixed driver, password, vehicle, trailer, trip sequence.
        /// </summary>
        private StackLayout _panelStack = new StackLayout();

        public ExitReasonEnum ExitReason { get => _exitReason; }
        /// <summary>
        /// This holds its default value, FWD, until ExitModule(ExitReasonEnum) assigns it.
        /// </summary>
        private ExitReasonEnum _exitReason;

        /// <summary>
        /// The reason is stored before the base ExitModule runs, so any code reacting to the exit
        /// already sees the correct ExitReason.
        /// </summary>
        private void ExitModule(ExitReasonEnum r) {
            _exitReason = r;
            ExitModule();
        }

        /// <summary>
        /// These five flags are written only by Configure. FocusTextBox, GetDefaultTextBox and
        /// FocusNextTextBox read them to decide which rows may take focus.
        /// </summary>
        private bool _loginDriverEnabled;
        private bool _driverNeedsPassword;
        private bool _loginVehicleEnabled;
        private bool _loginTrailerEnabled;
        private bool _loginTripEnabled;

        //0=driver, 1=pwd, 2=vehicle, 3=trailer, 4=trip
        private int _focusIndex;

        #region generated code (renamed)

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button bLoginDriverPasswdKeyb;
        private System.Windows.Forms.TextBox tbLoginDriverPasswd;
        private System.Windows.Forms.Label lLoginDriverPasswd;

        private System.Windows.Forms.Button bLoginDriverKeyb;
        private System.Windows.Forms.TextBox tbLoginDriver;
        private System.Windows.Forms.PictureBox pbLoginFwd;
        private System.Windows.Forms.Label lLoginDriver;

        private System.Windows.Forms.Button bLoginTrailerKeyb;
        private System.Windows.Forms.TextBox tbLoginTrailer;
        private System.Windows.Forms.Label lLoginTrailer;

        private System.Windows.Forms.Button bLoginVehicleKeyb;
        private System.Windows.Forms.TextBox tbLoginVehicle;
        private System.Windows.Forms.Label lLoginVehicle;

        private System.Windows.Forms.Label lLoginTrip;
        private System.Windows.Forms.Button bLoginTripKeyb;
        private System.Windows.Forms.TextBox tbLoginTrip;

        private System.Windows.Forms.Panel pnDriver;
        private System.Windows.Forms.Panel pnPassword;
        private System.Windows.Forms.Panel pnVehicle;
        private System.Windows.Forms.Panel pnTrailer;
        private System.Windows.Forms.Panel pnTrip;

        #endregion





        /// <summary>
        /// The order of steps matters. InitializeComponent must run first because the panel and
        /// text box fields are null until it does, and Configure runs last because it places those
        /// panels into _panelStack.
        /// </summary>
        public LoginModule(IUser user, bool loginDriverEnabled, bool loginVehicleEnabled, bool loginTrailerEnabled, bool driverNeedsPassword, bool loginTripEnabled) : base(user) {

            //generated code
            InitializeComponent();

            // do NOT perform base.Load(), we're being called by another form already

            CompactUtilities.Utility.InitFieldPanel(pnDriver, lLoginDriver, bLoginDriverKeyb, tbLoginDriver);
            // Each panel is prepared with its label, keyboard button and text box in the same way
            // as the driver row above.
            CompactUtilities.Utility.InitFieldPanel(pnPassword, lLoginDriverPasswd, bLoginDriverPasswdKeyb, tbLoginDriverPasswd);
            CompactUtilities.Utility.InitFieldPanel(pnVehicle, lLoginVehicle, bLoginVehicleKeyb, tbLoginVehicle);
            CompactUtilities.Utility.InitFieldPanel(pnTrailer, lLoginTrailer, bLoginTrailerKeyb, tbLoginTrailer);
            CompactUtilities.Utility.InitFieldPanel(pnTrip, lLoginTrip, bLoginTripKeyb, tbLoginTrip);

            // add StackLayout into Grid, NOT Controls in Grid
            Grid stackGrid = new Grid();
            // A single star-sized row and column give one cell that fills the available space.
            stackGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            stackGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            // The stack layout is then placed in cell (0,0) of the grid returned by
            // GetToolbarGrid, not inside stackGrid itself.
            modulePanel.Content = Toolbar.GetToolbarGrid(
                stackGrid,
                Toolbar.GetBottomToolbar(
                    null,
                    null,
                    null,
                    null,
                    new ToolbarIcon(ToolbarIcons.Forward, "tbiNext", Colors.ToolbarGreenIcon, pbLoginFwd)
                )
            );
            ((Grid)modulePanel.Content).Children.Add(_panelStack, 0, 0);

            // Configure also hooks the focus highlight handlers, so it should run only once per
            // instance to avoid attaching them twice.
            Configure(loginDriverEnabled, loginVehicleEnabled, loginTrailerEnabled, driverNeedsPassword, loginTripEnabled);
        }

        /// <summary>
        /// This trims leading and trailing whitespace from the trip, vehicle, driver and trailer
        /// boxes. The password box is left as typed.
        /// </summary>
        private void SanitizeInput() {
            tbLoginTrip.Text = tbLoginTrip.Text.Trim();
            tbLoginVehicle.Text = tbLoginVehicle.Text.Trim();
            tbLoginDriver.Text = tbLoginDriver.Text.Trim();
            tbLoginTrailer.Text = tbLoginTrailer.Text.Trim();
        }

        /// <summary>
        /// Enable or disable login entities
        /// </summary>
        /// <param name="loginDriverEnabled">If set to <c>true</c>: enable driver and password panels</param>
        /// <param name="loginVehicleEnabled">If set to <c>true</c>: enable vehicle panel</param>
        /// <param name="loginTrailerEnabled">If set to <c>true</c>: enable trailer panel</param>
        /// <param name="driverNeedsPassword">If set to <c>true</c>: enable driver password panel</param>
        /// <param name="loginTripEnabled">If set to <c>true</c>: enable trip panel</param>
        private void Configure(bool loginDriverEnabled, bool loginVehicleEnabled, bool loginTrailerEnabled, bool driverNeedsPassword, bool loginTripEnabled) {
            // Configure is the single place where the visibility flags are set, and it lays out
            // the panels in the same pass.
            _loginDriverEnabled = loginDriverEnabled;
            // A password row is required only when the driver row is on. For example, passing
            // driverNeedsPassword=true with loginDriverEnabled=false stores false.
            _driverNeedsPassword = _loginDriverEnabled && driverNeedsPassword;
            _loginVehicleEnabled = loginVehicleEnabled;
            _loginTrailerEnabled = loginTrailerEnabled;
            _loginTripEnabled = loginTripEnabled;

            // currentRow advances only when a panel is shown, so hidden rows leave no gap. For
            // example, with only vehicle and trip enabled, vehicle goes to y=0 and trip to y=50.
            int currentRow = (int)LoginRow.FIRST;
            Show(pnDriver, _loginDriverEnabled, ref currentRow);
            Show(pnPassword, loginDriverEnabled && _driverNeedsPassword, ref currentRow);
            Show(pnVehicle, _loginVehicleEnabled, ref currentRow);
            Show(pnTrailer, _loginTrailerEnabled, ref currentRow);
            Show(pnTrip, _loginTripEnabled, ref currentRow);

            // All five boxes get the highlight handlers, including boxes in hidden panels.
            ManageFocusing(tbLoginDriver, tbLoginDriverPasswd, tbLoginVehicle, tbLoginTrailer, tbLoginTrip);
        }

        public TextBox TbLoginDriver { get => tbLoginDriver; }
        public TextBox TbLoginDriverPasswd { get => tbLoginDriverPasswd; }
        public TextBox TbLoginVehicle { get => tbLoginVehicle; }
        public TextBox TbLoginTrailer { get => tbLoginTrailer; }
        public TextBox TbLoginTrip { get => tbLoginTrip; }





        #region file-specific

        /// <summary>
        /// Trimming happens before the exit, so a caller reading GetLoginData after FWD receives
        /// the trimmed values.
        /// </summary>
        private void pbLoginFwd_Click(object sender, EventArgs e) {

            SanitizeInput();

            ExitModule(ExitReasonEnum.FWD);
        }

        //code from bLogin_click from (now old) setup module
        private void FocusTextBoxAfterKeyboard(TextBox tb) {
            // The index is synced first so that FocusNextTextBox starts from this row rather than
            // from a stale one.
            SetFocusIndex(tb);
            // If the keyboard returned nothing, focus stays on the same box. Otherwise focus moves
            // on to the next enabled row.
            if (string.IsNullOrEmpty(tb.Text)) {
                ControlHelper.Focus(tb);
            } else {
                FocusNextTextBox();
            }
        }

        /// <summary>
        /// Each keyboard button follows the same three steps: play a click sound, open the keyboard
        /// on its own box with a translated title, then resolve focus.
        /// </summary>
        private void bLoginDriverKeyb_Click(object sender, EventArgs e) {
            PlaySound(SoundManager.Sound.OK);
            ControlHelper.ShowKeyboard(TbLoginDriver, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, KeyboardForm.KeyboardDefaultType.NUMBER, Translate("titleLogin"));
            FocusTextBoxAfterKeyboard(TbLoginDriver);
        }

        private void bLoginDriverPasswdKeyb_Click(object sender, System.EventArgs e) {
            PlaySound(SoundManager.Sound.OK);
            ControlHelper.ShowKeyboard(TbLoginDriverPasswd, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, KeyboardForm.KeyboardDefaultType.NUMBER, Translate("titlePassword"));
            FocusTextBoxAfterKeyboard(TbLoginDriverPasswd);
        }

        private void bLoginVehicleKeyb_Click(object sender, System.EventArgs e) {
            PlaySound(SoundManager.Sound.OK);
            ControlHelper.ShowKeyboard(TbLoginVehicle, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, KeyboardForm.KeyboardDefaultType.NUMBER, Translate("titleLoginVehicle"));
            FocusTextBoxAfterKeyboard(TbLoginVehicle);
        }

        private void bLoginTrailerKeyb_Click(object sender, System.EventArgs e) {
            PlaySound(SoundManager.Sound.OK);
            ControlHelper.ShowKeyboard(TbLoginTrailer, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, KeyboardForm.KeyboardDefaultType.NUMBER, Translate("titleLoginTrailer"));
            FocusTextBoxAfterKeyboard(TbLoginTrailer);
        }

        private void bLoginTripKeyb_Click(object sender, EventArgs e) {
            PlaySound(SoundManager.Sound.OK);
            ControlHelper.ShowKeyboard(TbLoginTrip, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, KeyboardForm.KeyboardDefaultType.NUMBER, Translate("titleLoginTrip"));
            FocusTextBoxAfterKeyboard(TbLoginTrip);
        }

        /// <summary>
        /// Clears all the text boxes
        /// </summary>
        public void ResetTextBox() {
            // All five boxes are cleared, including the password box and any rows that are hidden.
            TbLoginDriver.Text = string.Empty;
            TbLoginDriverPasswd.Text = string.Empty;
            TbLoginVehicle.Text = string.Empty;
            TbLoginTrailer.Text = string.Empty;
            tbLoginTrip.Text = string.Empty;
        }

        /// <summary>
        /// Defines which editbox, if any, has the focus
        /// </summary>
        public void FocusTextBox() {
            // The nested CanFocus chain picks the first enabled row that is still empty, in
            // driver, password, vehicle, trailer, trip order. For example, if the driver box is
            // filled and a password is required, the password box wins.
            TextBox focusedTb = null;

            if (!CanFocus(_loginDriverEnabled, TbLoginDriver, ref focusedTb))
                if (!CanFocus(_driverNeedsPassword, TbLoginDriverPasswd, ref focusedTb))
                    if (!CanFocus(_loginVehicleEnabled, TbLoginVehicle, ref focusedTb))
                        if (!CanFocus(_loginTrailerEnabled, TbLoginTrailer, ref focusedTb))
                            if (!CanFocus(_loginTripEnabled, tbLoginTrip, ref focusedTb))
                                focusedTb = GetDefaultTextBox();

            // focusedTb stays null only when no row is enabled at all, in which case the error is
            // logged and nothing is focused.
            if (focusedTb != null) {
                SetFocusIndex(focusedTb);
                ControlHelper.Focus(focusedTb);
            } else {
                Logger.Error("LoginModule - FocusTextBox(): focusedTb is null (check GetDefaultTextBox() and if at least one of the login entities is enabled).");
            }
        }

        /// <summary>
        /// This sets focusedTb only when nothing has been chosen yet. That is why the first match
        /// in the caller's chain wins and later calls return false.
        /// </summary>
        private bool CanFocus(bool enabled, TextBox tb, ref TextBox focusedTb) {
            bool hasFocus = false;
            if (focusedTb == null && enabled && string.IsNullOrEmpty(tb.Text)) {
                focusedTb = tb;
                hasFocus = true;
            }
            return hasFocus;
        }

        private void SetFocusIndex(TextBox tb) {
            // Boxes that match none of the five leave _focusIndex unchanged.
            if (tb == TbLoginDriver)
                _focusIndex = 0;
            else if (tb == TbLoginDriverPasswd)
                _focusIndex = 1;
            else if (tb == TbLoginVehicle)
                _focusIndex = 2;
            else if (tb == TbLoginTrailer)
                _focusIndex = 3;
            else if (tb == tbLoginTrip)
                _focusIndex = 4;
        }

        /// <summary>
        /// The priority order here is driver, vehicle, trailer, trip.
        /// </summary>
        private TextBox GetDefaultTextBox() {
            TextBox focusedTb = null;
            if (_loginDriverEnabled)
                focusedTb = TbLoginDriver;
            else if (_loginVehicleEnabled)
                focusedTb = TbLoginVehicle;
            else if (_loginTrailerEnabled)
                focusedTb = TbLoginTrailer;
            else if (_loginTripEnabled)
                focusedTb = tbLoginTrip;
            return focusedTb;
        }

        /// <summary>
        /// The method walks forward from the current index, wrapping through the default case back
        /// to 0, and stops at the first enabled row. For example, starting at 4 (trip) with the
        /// driver enabled, the index goes 5, then 0, and the driver box is focused.
        /// </summary>
        private void FocusNextTextBox() {
            TextBox focusedTb = null;
            int startingIndex = _focusIndex;
            _focusIndex++;
            while (focusedTb == null) {
                // loopFinished becomes true once the walk is back at its starting row. That row is
                // tested one last time and then the loop stops, so a lone enabled row can refocus
                // itself.
                bool loopFinished = _focusIndex == startingIndex;
                switch (_focusIndex) {
                    case 0: //driver
                        if (_loginDriverEnabled)
                            focusedTb = TbLoginDriver;
                        else
                            _focusIndex++;
                        break;
                    case 1: //pwd
                        if (_driverNeedsPassword)
                            focusedTb = TbLoginDriverPasswd;
                        else
                            _focusIndex++;
                        break;
                    case 2: //vehicle
                        if (_loginVehicleEnabled)
                            focusedTb = TbLoginVehicle;
                        else
                            _focusIndex++;
                        break;
                    case 3: //trailer
                        if (_loginTrailerEnabled)
                            focusedTb = TbLoginTrailer;
                        else
                            _focusIndex++;
                        break;
                    case 4: //trip
                        if (_loginTripEnabled)
                            focusedTb = tbLoginTrip;
                        else
                            _focusIndex++;
                        break;
                    // Index 5 is reached after stepping past trip. Resetting to 0 here wraps the
                    // search back to the driver row.
                    default: //invalid
                        _focusIndex = 0;
                        break;
                }
                if (loopFinished)
                    break;
            }

            // If no row is enabled, the walk ends with focusedTb null and the error is logged.
            if (focusedTb != null) {
                ControlHelper.Focus(focusedTb);
            } else {
                Logger.Error("LoginModule - FocusNextTextBox(): focusedTb is null (check if at least one of the login entities is enabled).");
            }
        }

        /// <summary>
        /// Gets data from the edit boxes on the Login Form
        /// </summary>
        /// <param name="login">DriverID</param>
        /// <param name="pass">DriverPasswd</param>
        /// <param name="vehicle">Vehicle</param>
        /// <param name="trailer">Trailer</param>
        [Obsolete("Use GetLoginData() instead",true)]
        public void GetLoginData(out string login, out string pass, out string vehicle, out string trailer) {
            login = TbLoginDriver.Text;
            pass = TbLoginDriverPasswd.Text;
            vehicle = TbLoginVehicle.Text;
            trailer = TbLoginTrailer.Text;
        }

        /// <summary>
        /// Gets data from the edit boxes on the Login Form (DriverID, DriverPasswd, Vehicle, Trailer, Trip)
        /// </summary>
        /// <returns></returns>
        public object[] GetLoginData() {
            // The element order is fixed at driver, password, vehicle, trailer, trip.
            // RestoreLoginData depends on exactly this order.
            return new object[]
                {
                    TbLoginDriver.Text,
                    TbLoginDriverPasswd.Text,
                    TbLoginVehicle.Text,
                    TbLoginTrailer.Text,
                    TbLoginTrip.Text
                };
        }

        /// <summary>
        /// Restores previous data into the edit boxes of the Login screen (DriverID, DriverPasswd, Vehicle, Trailer, Trip)
        /// </summary>
        /// <param name="data">DriverID, DriverPasswd, Vehicle, Trailer, Trip</param>
        public void RestoreLoginData(object[] data) {
            // The array must hold at least five elements whose values are strings or null. A
            // shorter array throws IndexOutOfRangeException, and an element of another type throws
            // InvalidCastException.
            TbLoginDriver.Text = (string)data[0];
            TbLoginDriverPasswd.Text = (string)data[1];
            TbLoginVehicle.Text = (string)data[2];
            TbLoginTrailer.Text = (string)data[3];
            TbLoginTrip.Text = (string)data[4];
        }

        /// <summary>
        /// Because error is set to true, any call to this method fails to compile.
        /// </summary>
        [Obsolete("Use RestoreLoginData(object[])",true)]
        public void ResetLoginData(string login, string pass, string vehicle, string trailer) {
            TbLoginDriver.Text = login;
            TbLoginDriverPasswd.Text = pass;
            TbLoginVehicle.Text = vehicle;
            TbLoginTrailer.Text = trailer;
        }

        /// <summary>
        /// Puts focus handler to textboxes so the focused one can be visually highlighted
        /// </summary>
        /// <param name="textboxes"></param>
        private void ManageFocusing(params TextBox[] textboxes) {
            // Each call adds another pair of handlers to every box, so calling this twice would
            // fire each handler twice.
            foreach (TextBox tb in textboxes) {
                tb.GotFocus += tb_GotFocus;
                tb.LostFocus += tb_LostFocus;
            }
        }

        private void tb_LostFocus(object sender, EventArgs e) {
            SetTextBoxColor(sender, System.Drawing.Color.White);
        }

        /// <summary>
        /// Besides highlighting the box, this keeps _focusIndex in step with a row the user tapped
        /// directly, so a following scan or keyboard entry advances from that row.
        /// </summary>
        private void tb_GotFocus(object sender, EventArgs e) {
            SetTextBoxColor(sender, System.Drawing.Color.LightGreen);
            SetFocusIndex(sender as TextBox);
        }

        private void SetTextBoxColor(object sender, System.Drawing.Color color) {
            // Senders that are not TextBox instances are ignored.
            TextBox tb = sender as TextBox;
            if (tb != null) {
                tb.BackColor = color;
            }
        }

        #region display (shown/hidden) - copied from ReceiveViewModel

        /// <summary>
        /// The row is taken before currentRow is incremented, so the first shown panel gets FIRST
        /// and the next one gets SECOND.
        /// </summary>
        private void Show(Panel panel, bool enabled, ref int currentRow) {
            if (enabled)
                ShowPanel(panel, (LoginRow)(currentRow++));
            else {
                HidePanel(panel);
            }
        }

        private void ShowPanel(Panel panel, LoginRow row) {
            //necessary for the initial display at least
            SetLoginPanelPosition(panel, row);
            // Hidden panels are never added to _panelStack, and setting Visible to false is the
            // only step needed to hide one.
            panel.Visible = true;
        }

        private void HidePanel(Panel panel) {
            panel.Visible = false;
        }

        /// <summary>
        /// The panel's y position is taken from _LOGIN_ROWS using the row ordinal. For example,
        /// THIRD gives 100.
        /// </summary>
        private void SetLoginPanelPosition(Panel panel, LoginRow row) {
            //get corresponding n-height
            int height = _LOGIN_ROWS[(int)row];
            //position panel
            panel.Location = new System.Drawing.Point(0, height);

            //add panel to stack layout
            _panelStack.Children.Add(panel);
        }

        #endregion



        #region IScannableModule

        /// <summary>
        /// Only a box that is both visible and focused receives the scanned code. After a
        /// successful write, focus advances to the next enabled row.
        /// </summary>
        void IScannableModule.Scan(string currentScannedCode) {
            if (SetContentIfFocusedAndVisible(tbLoginDriver, currentScannedCode) ||
                SetContentIfFocusedAndVisible(tbLoginDriverPasswd, currentScannedCode) ||
                SetContentIfFocusedAndVisible(tbLoginVehicle, currentScannedCode) ||
                SetContentIfFocusedAndVisible(tbLoginTrailer, currentScannedCode) ||
                SetContentIfFocusedAndVisible(tbLoginTrip, currentScannedCode)) {

                FocusNextTextBox();

            } else {
                // If no visible box has focus, the code is discarded and the user is prompted with
                // an error sound.
                ShowConfirmMsgWithClickSound("msgChooseATextboxBeforeScanning", SoundManager.Sound.ERROR);
            }
        }

        private bool SetContentIfFocusedAndVisible(TextBox textbox, string text) {
            // In WinForms, Visible reads false when a parent panel is hidden, so boxes in disabled
            // rows are skipped.
            if (textbox.Visible && textbox.Focused) {
                textbox.Text = text;
                return true;
            }
            return false;
        }

        #endregion

        #endregion

        protected override void Dispose(bool disposing) {

            // Each log call is wrapped in try/catch so that a logging failure cannot stop
            // components and the base class from being disposed.
            try {
                Logger.Debug("LoginModule disposing.");
            } catch { }

            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);

            try {
                Logger.Debug("LoginModule disposed.");
            } catch { }
        }

        /// <summary>
        /// All five row panels are 240 wide and 50 tall (_LOGIN_SECOND_ROW), which matches the
        /// 50-unit row spacing, so shown rows stack without overlap. The default Locations here
        /// describe the layout with every row enabled, and Configure later repositions the panels.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginModule));
            this.pnDriver = new System.Windows.Forms.Panel();
            this.pnPassword = new System.Windows.Forms.Panel();
            this.pnVehicle = new System.Windows.Forms.Panel();
            this.pnTrailer = new System.Windows.Forms.Panel();
            this.pnTrip = new System.Windows.Forms.Panel();
            this.lLoginDriver = new System.Windows.Forms.Label();
            this.bLoginDriverKeyb = new System.Windows.Forms.Button();
            this.tbLoginDriver = new System.Windows.Forms.TextBox();
            this.bLoginDriverPasswdKeyb = new System.Windows.Forms.Button();
            this.tbLoginDriverPasswd = new System.Windows.Forms.TextBox();
            this.lLoginDriverPasswd = new System.Windows.Forms.Label();
            this.pbLoginFwd = new System.Windows.Forms.PictureBox();
            this.bLoginVehicleKeyb = new System.Windows.Forms.Button();
            this.tbLoginVehicle = new System.Windows.Forms.TextBox();
            this.lLoginVehicle = new System.Windows.Forms.Label();
            this.bLoginTrailerKeyb = new System.Windows.Forms.Button();
            this.tbLoginTrailer = new System.Windows.Forms.TextBox();
            this.lLoginTrailer = new System.Windows.Forms.Label();
            this.lLoginTrip = new System.Windows.Forms.Label();
            this.bLoginTripKeyb = new System.Windows.Forms.Button();
            this.tbLoginTrip = new System.Windows.Forms.TextBox();
            this.modulePanel.SuspendLayout();
            this.pnDriver.SuspendLayout();
            this.pnPassword.SuspendLayout();
            this.pnVehicle.SuspendLayout();
            this.pnTrailer.SuspendLayout();
            this.pnTrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // modulePanel
            // 
            this.modulePanel.BackColor = System.Drawing.Color.Yellow;
            this.modulePanel.Controls.Add(this.pbLoginFwd);
            this.modulePanel.Controls.Add(this.pnDriver);
            this.modulePanel.Controls.Add(this.pnPassword);
            this.modulePanel.Controls.Add(this.pnVehicle);
            this.modulePanel.Controls.Add(this.pnTrailer);
            this.modulePanel.Controls.Add(this.pnTrip);
            // 
            // pnDriver
            // 
            this.pnDriver.BackColor = System.Drawing.Color.Yellow;
            this.pnDriver.Controls.Add(this.lLoginDriver);
            this.pnDriver.Controls.Add(this.bLoginDriverKeyb);
            this.pnDriver.Controls.Add(this.tbLoginDriver);
            this.pnDriver.Location = new System.Drawing.Point(0, 0);
            this.pnDriver.Name = "pnDriver";
            this.pnDriver.Size = new System.Drawing.Size(240, _LOGIN_SECOND_ROW);
            // 
            // pnPassword
            // 
            this.pnPassword.BackColor = System.Drawing.Color.Yellow;
            this.pnPassword.Controls.Add(this.lLoginDriverPasswd);
            this.pnPassword.Controls.Add(this.bLoginDriverPasswdKeyb);
            this.pnPassword.Controls.Add(this.tbLoginDriverPasswd);
            this.pnPassword.Location = new System.Drawing.Point(0, _LOGIN_SECOND_ROW);
            this.pnPassword.Name = "pnPassword";
            this.pnPassword.Size = new System.Drawing.Size(240, _LOGIN_SECOND_ROW);
            // 
            // pnVehicle
            // 
            this.pnVehicle.BackColor = System.Drawing.Color.Yellow;
            this.pnVehicle.Controls.Add(this.lLoginVehicle);
            this.pnVehicle.Controls.Add(this.bLoginVehicleKeyb);
            this.pnVehicle.Controls.Add(this.tbLoginVehicle);
            this.pnVehicle.Location = new System.Drawing.Point(0, _LOGIN_THIRD_ROW);
            this.pnVehicle.Name = "pnVehicle";
            this.pnVehicle.Size = new System.Drawing.Size(240, _LOGIN_SECOND_ROW);
            // 
            // pnTrailer
            // 
            this.pnTrailer.BackColor = System.Drawing.Color.Yellow;
            this.pnTrailer.Controls.Add(this.lLoginTrailer);
            this.pnTrailer.Controls.Add(this.bLoginTrailerKeyb);
            this.pnTrailer.Controls.Add(this.tbLoginTrailer);
            this.pnTrailer.Location = new System.Drawing.Point(0, _LOGIN_FOURTH_ROW);
            this.pnTrailer.Name = "pnTrailer";
            this.pnTrailer.Size = new System.Drawing.Size(240, _LOGIN_SECOND_ROW);
            // 
            // pnTrip
            // 
            this.pnTrip.BackColor = System.Drawing.Color.Yellow;
            this.pnTrip.Controls.Add(this.lLoginTrip);
            this.pnTrip.Controls.Add(this.bLoginTripKeyb);
            this.pnTrip.Controls.Add(this.tbLoginTrip);
            this.pnTrip.Location = new System.Drawing.Point(0, _LOGIN_FIFTH_ROW);
            this.pnTrip.Name = "pnTrip";
            this.pnTrip.Size = new System.Drawing.Size(240, _LOGIN_SECOND_ROW);
            // 
            // lLoginDriver
            // 
            this.lLoginDriver.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lLoginDriver.Location = new System.Drawing.Point(2, 1);
            this.lLoginDriver.Name = "lLoginDriver";
            this.lLoginDriver.Size = new System.Drawing.Size(233, 20);
            this.lLoginDriver.Text = "Key in your username";
            // 
            // bLoginDriverKeyb
            //
            this.bLoginDriverKeyb.Location = new System.Drawing.Point(201, 21);
            this.bLoginDriverKeyb.Name = "bLoginDriverKeyb";
            this.bLoginDriverKeyb.Size = new System.Drawing.Size(35, 26);
            this.bLoginDriverKeyb.TabIndex = 34;
            this.bLoginDriverKeyb.Text = "...";
            this.bLoginDriverKeyb.Click += new System.EventHandler(this.bLoginDriverKeyb_Click);
            // 
            // tbLoginDriver
            //
            this.tbLoginDriver.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular);
            this.tbLoginDriver.Location = new System.Drawing.Point(1, 21);
            this.tbLoginDriver.Name = "tbLoginDriver";
            this.tbLoginDriver.Size = new System.Drawing.Size(198, 26);
            this.tbLoginDriver.TabIndex = 0;
            // 
            // bLoginDriverPasswdKeyb
            //
            this.bLoginDriverPasswdKeyb.Location = new System.Drawing.Point(201, 21);
            this.bLoginDriverPasswdKeyb.Name = "bLoginDriverPasswdKeyb";
            this.bLoginDriverPasswdKeyb.Size = new System.Drawing.Size(35, 26);
            this.bLoginDriverPasswdKeyb.TabIndex = 39;
            this.bLoginDriverPasswdKeyb.Text = "...";
            this.bLoginDriverPasswdKeyb.Click += new System.EventHandler(this.bLoginDriverPasswdKeyb_Click);
            // 
            // tbLoginDriverPasswd
            //
            this.tbLoginDriverPasswd.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular);
            this.tbLoginDriverPasswd.Location = new System.Drawing.Point(1, 21);
            this.tbLoginDriverPasswd.Name = "tbLoginDriverPasswd";
            this.tbLoginDriverPasswd.Size = new System.Drawing.Size(198, 26);
            this.tbLoginDriverPasswd.TabIndex = 1;
            // 
            // lLoginDriverPasswd
            //
            this.lLoginDriverPasswd.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lLoginDriverPasswd.Location = new System.Drawing.Point(2, 1);
            this.lLoginDriverPasswd.Name = "lLoginDriverPasswd";
            this.lLoginDriverPasswd.Size = new System.Drawing.Size(233, 20);
            this.lLoginDriverPasswd.Text = "Key in your password";
            // 
            // pbLoginFwd
            //
            this.pbLoginFwd.Image = ((System.Drawing.Image)(resources.GetObject("pbLoginFwd.Image")));
            this.pbLoginFwd.Location = new System.Drawing.Point(173, 252);
            this.pbLoginFwd.Name = "pbLoginFwd";
            this.pbLoginFwd.Size = new System.Drawing.Size(65, 40);
            this.pbLoginFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbLoginFwd.Click += new System.EventHandler(this.pbLoginFwd_Click);
            // 
            // bLoginVehicleKeyb
            // 
            this.bLoginVehicleKeyb.Location = new System.Drawing.Point(201, 21);
            this.bLoginVehicleKeyb.Name = "bLoginVehicleKeyb";
            this.bLoginVehicleKeyb.Size = new System.Drawing.Size(35, 26);
            this.bLoginVehicleKeyb.TabIndex = 45;
            this.bLoginVehicleKeyb.Text = "...";
            this.bLoginVehicleKeyb.Click += new System.EventHandler(this.bLoginVehicleKeyb_Click);
            // 
            // tbLoginVehicle
            // 
            this.tbLoginVehicle.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular);
            this.tbLoginVehicle.Location = new System.Drawing.Point(1, 21);
            this.tbLoginVehicle.Name = "tbLoginVehicle";
            this.tbLoginVehicle.Size = new System.Drawing.Size(198, 26);
            this.tbLoginVehicle.TabIndex = 44;
            // 
            // lLoginVehicle
            // 
            this.lLoginVehicle.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lLoginVehicle.Location = new System.Drawing.Point(2, 1);
            this.lLoginVehicle.Name = "lLoginVehicle";
            this.lLoginVehicle.Size = new System.Drawing.Size(233, 20);
            this.lLoginVehicle.Text = "Key in your vehicle";
            // 
            // bLoginTrailerKeyb
            // 
            this.bLoginTrailerKeyb.Location = new System.Drawing.Point(201, 21);
            this.bLoginTrailerKeyb.Name = "bLoginTrailerKeyb";
            this.bLoginTrailerKeyb.Size = new System.Drawing.Size(35, 26);
            this.bLoginTrailerKeyb.TabIndex = 49;
            this.bLoginTrailerKeyb.Text = "...";
            this.bLoginTrailerKeyb.Click += new System.EventHandler(this.bLoginTrailerKeyb_Click);
            // 
            // tbLoginTrailer
            // 
            this.tbLoginTrailer.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular);
            this.tbLoginTrailer.Location = new System.Drawing.Point(1, 21);
            this.tbLoginTrailer.Name = "tbLoginTrailer";
            this.tbLoginTrailer.Size = new System.Drawing.Size(198, 26);
            this.tbLoginTrailer.TabIndex = 48;
            // 
            // lLoginTrailer
            // 
            this.lLoginTrailer.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lLoginTrailer.Location = new System.Drawing.Point(2, 1);
            this.lLoginTrailer.Name = "lLoginTrailer";
            this.lLoginTrailer.Size = new System.Drawing.Size(233, 20);
            this.lLoginTrailer.Text = "Key in your trailer";
            // 
            // lLoginTrip
            // 
            this.lLoginTrip.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lLoginTrip.Location = new System.Drawing.Point(2, 1);
            this.lLoginTrip.Name = "lLoginTrip";
            this.lLoginTrip.Size = new System.Drawing.Size(233, 20);
            this.lLoginTrip.Text = "Key in the trip reference";
            // 
            // bLoginTripKeyb
            // 
            this.bLoginTripKeyb.Location = new System.Drawing.Point(201, 21);
            this.bLoginTripKeyb.Name = "bLoginTripKeyb";
            this.bLoginTripKeyb.Size = new System.Drawing.Size(35, 26);
            this.bLoginTripKeyb.TabIndex = 58;
            this.bLoginTripKeyb.Text = "...";
            this.bLoginTripKeyb.Click += new System.EventHandler(this.bLoginTripKeyb_Click);
            // 
            // tbLoginTrip
            // 
            this.tbLoginTrip.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Regular);
            this.tbLoginTrip.Location = new System.Drawing.Point(1, 21);
            this.tbLoginTrip.Name = "tbLoginTrip";
            this.tbLoginTrip.Size = new System.Drawing.Size(198, 26);
            this.tbLoginTrip.TabIndex = 57;
            // 
            // AutoScaleDimensions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "LoginModule";
            this.modulePanel.ResumeLayout(false);
            this.pnDriver.ResumeLayout(false);
            this.pnPassword.ResumeLayout(false);
            this.pnVehicle.ResumeLayout(false);
            this.pnTrailer.ResumeLayout(false);
            this.pnTrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
