/*
 * Shows one stop screen whose colour, title, done-button text and optional info row depend on a
 * StopType chosen through Setup before the module is initialized. The constructor creates the
 * WinForms controls, lays them out in a Xamarin.Forms grid, and wraps that grid through ViewHelper
 * in a timed view with a title and a back button. InitModule applies the per-type settings on a
 * fresh entry, and TranslateCustomControls re-applies only the texts. The done and back clicks
 * record an ExitReason before leaving. The COUPLING type also supports keyboard entry, scanned
 * codes, and saving and restoring the entered text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using XPFAndroidModules;
using Xamarin.Forms;
using CompactLogManager;
using CompactUtilities;
using CompactFormManager;
using Label = System.Windows.Forms.Label;
using Button = System.Windows.Forms.Button;
using Color = System.Drawing.Color;

namespace CompactModuleManager {
  /// <summary>
  /// Module responsible for questions on the different stops.
  /// </summary>
  public class StopModule : ModuleBase, ITimedModule, IScannableModule {
    /// <summary>
    /// Starts as NONE, the first enum member and therefore the default, until Setup stores a type.
    /// </summary>
    private StopType _currentType;
    /// <summary>
    /// Only ExitModule(ExitReasonEnum) assigns this, and nothing resets it between visits, so it
    /// keeps the last recorded reason.
    /// </summary>
    private ExitReasonEnum _exitReason = ExitReasonEnum.DONE;
    /// <summary>
    /// Used only by the UNCOUPLING case of SetupInfo, where empty selects the no-trailer message.
    /// </summary>
    private string _currentInfo = string.Empty;
    /// <summary>
    /// When false, SetupInfo leaves the info texts of OTHER, COUPLING and UNCOUPLING untouched.
    /// </summary>
    private bool _showStopInfo;

    public enum ExitReasonEnum { BACK, DONE };
    public ExitReasonEnum ExitReason {
      get { return _exitReason; }
    }
    /// <summary>
    /// The reason is stored before the base ExitModule runs, so anything that reads ExitReason
    /// during or after the exit sees the new value.
    /// </summary>
    protected void ExitModule(ExitReasonEnum r) {
      _exitReason = r;
      ExitModule();
    }

    /// <summary>
    /// StopType used to parameterize module for the specific type of stop.
    /// </summary>
    public enum StopType { NONE, RESTING, WAITING, PRIVATE, SLEEPING, LOADINGQG,
                                                  /// <summary>
                                                  /// NONE is rejected by InitModule. Every other member
                                                  /// has a case in SetupColor, SetupTitle,
                                                  /// SetupButtonStopDone and SetupInfo, so a new member
                                                  /// needs a case in each of them, or they throw
                                                  /// ModuleException.
                                                  /// </summary>
                                                  GARAGEQG, COUPLING, POLICECUSTOMS, 
                                                  BREAKDOWN, UNCOUPLING, CHECKLIST,
                                                  DRIVETOQG, OTHER }

    /// <summary>
    /// ONLY USED BY DESIGNER - DO NOT USE MANUALY
    /// </summary>
    [ObsoleteAttribute("This constructor can only be used by the designer of Visual Studio.", true)]
    public StopModule() {
      // Do not use this constructor. It was added to make the designer of Visual Studio display this component.
    }

    /// <summary>
    /// Main constructor.
    /// </summary>
    public StopModule(IUser user)
      : base(user) {
      // InitializeComponent must run first, because SetupStopModule and the grid below use the
      // controls it creates.
      InitializeComponent();
      // This virtual hook is called from the constructor, so an override runs before a derived
      // constructor's body has run.
      SetupStopModule();

      var g = new Xamarin.Forms.Grid();
      g.Padding = 3;
      g.RowSpacing = 3;
      g.ColumnSpacing = 3;
      // Row 0 has a fixed height of 70. Rows 1 to 3 split what is left, after 3 of padding on each
      // side and three row gaps of 3, in the ratio 20:50:20. For example, 300 left over gives rows
      // of about 67, 167 and 67.
      g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70, GridUnitType.Absolute) });
      g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
      g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
      g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

      // Columns split the width 25:50:25, so the middle column, which holds the done button, gets
      // half of the width left after padding and gaps.
      g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
      g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
      g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

      // The input panel groups the info label, the keyboard button and the text box. It and
      // lSimpleLabel are built here rather than in InitializeComponent.
      pnInputField = Utility.InitFieldPanel(this.lStopInfo, bStopKeyb, tbStop);
      lSimpleLabel = new System.Windows.Forms.Label();
      // Both views occupy row 0 across all three columns and overlap. SetupInfo decides which one
      // is visible for the stop types that use them.
      g.Children.Add(pnInputField, 0, 3, 0, 1);
      g.Children.Add(lSimpleLabel, 0, 3, 0, 1);
      // With the (view, left, top) form, the button goes in column 1, row 2, which is the middle
      // cell of the tallest star row.
      g.Children.Add(bStopDone, 1, 2);

      // The grid is first wrapped with the timer labels, then placed in the classic layout with
      // the title label and a back button built from pbStopBack.
      var timed = ViewHelper.GetTimedView(g, LStopTimer, LStopTime);
      modulePanel.Content = ViewHelper.GetClassicView(timed, LStop,
                                                      ViewHelper.MakeBackBtn(PbStopBack),
                                                      null);
      
    }

    /// <summary>
    /// Sets the panel of the module to be used
    /// </summary>
    /// <param name="container">The panel of the module</param>
    public void InitializePanel(ControlContainer container) {
      modulePanel.Container = container;
    }

    /// <summary>
    /// Empty by default. See the constructor for when it runs relative to control creation.
    /// </summary>
    protected virtual void SetupStopModule() { }

    public StopType CurrentType {
      get {
        return _currentType;
      }
    }

    public Label LStop { get { return lStop; } }
    public Label LStopTimer { get { return lStopTimer; } }
    public Label LStopTime { get { return lStopTime; } }
    /// <summary>
    /// Returns the same label as LStopTimer.
    /// </summary>
    public Label TimerLabel { get { return lStopTimer; } }

    /// <summary>
    /// Write-only. The explicit ITimedModule.SetTime is its only writer, like Time below.
    /// </summary>
    private String Elapsed {
      set {
        lStopTimer.Text = value;
      }
    }

    private String Time {
      set {
        lStopTime.Text = value;
      }
    }

    /// <summary>
    /// Throws NotSupportedException unless the current type is COUPLING, so read it only after
    /// Setup with COUPLING.
    /// </summary>
    public string CouplingTrailerRef {
      get {
        if (_currentType != StopType.COUPLING) {
          throw new NotSupportedException("CouplingTrailerRef : Only COUPLING StopType is supported.");
        }
        return TbStopText;
      }
    }

    /// <summary>
    /// Returns the raw text without trimming, so whitespace-only input counts as non-empty for
    /// callers that compare it with string.Empty.
    /// </summary>
    public String TbStopText {
      get {
        return tbStop.Text;
      }
    }

    protected PictureBox PbStopBack {
      get {
        return pbStopBack;
      }
    }

    protected Button BStopDone {
      get {
        return bStopDone;
      }
    }

    private void bStopDone_Click(object sender, System.EventArgs e) {
      ExitModule(ExitReasonEnum.DONE);
    }

    private void pbStopBack_Click(object sender, System.EventArgs e) {
      ExitModule(ExitReasonEnum.BACK);
    }

    /// <summary>
    /// The OK sound plays before the type check, so unsupported types still play it before the
    /// ModuleException. Only COUPLING and OTHER have a keyboard title key.
    /// </summary>
    private void bStopKeyb_Click(object sender, System.EventArgs e) {
      PlaySound(SoundManager.Sound.OK);
      string title = string.Empty;
      switch (CurrentType) {
        case StopType.COUPLING:
          title = "titleLoginTrailer";
          break;
        case StopType.OTHER:
          title = "titleOther";
          break;
        default:
          throw new ModuleException("bStopKeyb_Click : the provided StopType '" + _currentType + "' is not yet managed.");
      }
      // Opens the on-screen keyboard for tbStop with letters and numbers, starting on the number
      // layout, titled with the translated key.
      ControlHelper.ShowKeyboard(tbStop, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, KeyboardForm.KeyboardDefaultType.NUMBER, this.Translate(title));
    }

    /// <summary>
    /// Every overload ends in the three-argument Setup, which only stores values. Changes therefore
    /// appear at the next fresh InitModule, or at TranslateCustomControls for the texts.
    /// </summary>
    public void Setup(StopType stopType) {
      Setup(stopType, false, string.Empty);
    }

    public void Setup(StopType stopType, bool showStopInfo) 
    {
      Setup(stopType, showStopInfo, string.Empty);
    }

    public void Setup(StopType stopType, bool showStopInfo, string stopInfo) {
      // No validation happens here: NONE is accepted and only rejected later by InitModule.
      _currentType = stopType;
      _currentInfo = stopInfo;
      _showStopInfo = showStopInfo;
    }

    /// <summary>
    /// Because the error flag is true, any direct call fails to compile. Callers must go through an
    /// ITimedModule reference, which the explicit implementation below serves.
    /// </summary>
    [ObsoleteAttribute("This is obsolete, use the ITimedModule interface instead (issue 10031)", true)]
    public void SetTime(string elapsed, string time) {
    }

    /// <summary>
    /// Reachable only through an ITimedModule reference. It writes both labels through the private
    /// setters.
    /// </summary>
    void ITimedModule.SetTime(String elapsed, String time) {
      Elapsed = elapsed;
      Time = time;
    }

    /// <summary>
    /// Allows the parent page to handle specific things.
    /// </summary>
    public event InitEventHandler CustomInit;
    /// <summary>
    /// Handlers receive the module and the same isBack flag that InitModule got.
    /// </summary>
    public delegate void InitEventHandler(ModuleBase sender, bool isBack);

    protected override void InitModule(bool isBack) {
      // Setup must be called before the module is initialized, because _currentType stays NONE
      // until then.
      if (_currentType == StopType.NONE) {
        throw new System.ApplicationException("StopType cannot be NONE. You must call Setup() first.");
      }
      // On a return (isBack true), colour, texts, visibility and text box content stay as the last
      // fresh entry left them.
      if (!isBack) {
        SetupColor();
        SetupTitle();
        SetupButtonStopDone();
        SetupInfo();
        // For COUPLING, the text box gets its green/white focus highlight and then receives focus.
        if (_currentType == StopType.COUPLING)
        {
          ManageFocusing(tbStop);
          FocusTextBoxTrailerCoupling();
        }
      }
      // CustomInit runs last, on both fresh and back entries, so a handler can change what the
      // setup steps just applied.
      if (CustomInit != null) {
        CustomInit(this, isBack);
      }
    }

    /// <summary>
    /// Several types share a colour: LOADINGQG, GARAGEQG and DRIVETOQG share one, and POLICECUSTOMS
    /// and BREAKDOWN share another. NONE or any unlisted value throws ModuleException.
    /// </summary>
    private void SetupColor() {
      switch(_currentType) {
        case StopType.RESTING:
          modulePanel.BackColor = System.Drawing.Color.Thistle;
          break;
        case StopType.WAITING:
          modulePanel.BackColor = Color.Silver;
          break;
        case StopType.PRIVATE:
          modulePanel.BackColor = System.Drawing.Color.Orchid;
          break;
        case StopType.SLEEPING:
          modulePanel.BackColor = System.Drawing.Color.RoyalBlue;
          break;
        case StopType.LOADINGQG:
          modulePanel.BackColor = System.Drawing.Color.LightSteelBlue;
          break;
        case StopType.GARAGEQG:
          modulePanel.BackColor = System.Drawing.Color.LightSteelBlue;
          break;
        case StopType.COUPLING:
          modulePanel.BackColor = System.Drawing.Color.LightSkyBlue;
          break;
        case StopType.UNCOUPLING:
          modulePanel.BackColor = System.Drawing.Color.LightSeaGreen;
          break;
        case StopType.POLICECUSTOMS:
          modulePanel.BackColor = System.Drawing.Color.LightCyan;
          break;
        case StopType.BREAKDOWN:
          modulePanel.BackColor = System.Drawing.Color.LightCyan;
          break;
        case StopType.CHECKLIST:
          modulePanel.BackColor = System.Drawing.Color.LightCoral;
          break;
        case StopType.DRIVETOQG:
          modulePanel.BackColor = System.Drawing.Color.LightSteelBlue;
          break;
        case StopType.OTHER:
          modulePanel.BackColor = System.Drawing.Color.CadetBlue;
          break;
        default:
          throw new ModuleException("SetupColor : the provided StopType '" + _currentType + "' is not yet managed.");
      }
    }

    /// <summary>
    /// Set the title of the screen depending on the stop type
    /// </summary>
    protected void SetupTitle() {
      // Each type maps to one translation key. When the default case throws, lStop keeps its
      // previous text.
      String title = String.Empty;
      switch(_currentType) {
        case StopType.RESTING:
          title = Translate("lResting");
          break;
        case StopType.WAITING:
          title = Translate("lWaitingWaiting");
          break;
        case StopType.PRIVATE:
          title = Translate("lDrivingPrivate");
          break;
        case StopType.SLEEPING:
          title = Translate("lSleeping");
          break;
        case StopType.LOADINGQG:
          title = Translate("lLoadingQG");
          break;
        case StopType.GARAGEQG:
          title = Translate("lGarageQG");
          break;
        case StopType.COUPLING:
          title = Translate("lCoupling");
          break;
        case StopType.UNCOUPLING:
          title = Translate("lUncoupling");
          break;
        case StopType.POLICECUSTOMS:
          title = Translate("lPoliceCustoms");
          break;
        case StopType.BREAKDOWN:
          title = Translate("lBreakdown");
          break;
        case StopType.CHECKLIST:
          title = Translate("lCheckList");
          break;
        case StopType.DRIVETOQG:
          title = Translate("lDriveToQG");
          break;
        case StopType.OTHER:
          title = Translate("lOther");
          break;
        default:
          throw new ModuleException("SetupTitle : the provided StopType '" + _currentType + "' is not yet managed.");
      }
      lStop.Text = title;
    }

    /// <summary>
    /// Set the text off the 'done' button  depending on the stop type
    /// </summary>
    protected void SetupButtonStopDone() {
      // UNCOUPLING uses the same key as COUPLING, so both show the same button text.
      String title = String.Empty;
      switch(_currentType) {
        case StopType.RESTING:
          title = Translate("btnRestingDone");
          break;
        case StopType.WAITING:
          title = Translate("btnWaitingDone");
          break;
        case StopType.PRIVATE:
          title = Translate("btnDrivingPrivateDone");
          break;
        case StopType.SLEEPING:
          title = Translate("btnSleepingDone");
          break;
        case StopType.LOADINGQG:
          title = Translate("bLoadingQGDone");
          break;
        case StopType.GARAGEQG:
          title = Translate("bGarageQGDone");
          break;
        case StopType.COUPLING:
          title = Translate("bCouplingDone");
          break;
        case StopType.UNCOUPLING:
          title = Translate("bCouplingDone");
          break;
        case StopType.POLICECUSTOMS:
          title = Translate("bPoliceCustomsDone");
          break;
        case StopType.BREAKDOWN:
          title = Translate("bBreakdownDone");
          break;
        case StopType.CHECKLIST:
          title = Translate("bCheckListDone");
          break;
        case StopType.DRIVETOQG:
          title = Translate("bDriveToQGDone");
          break;
        case StopType.OTHER:
          title = Translate("bOtherDone");
          break;
        default:
          throw new ModuleException("SetupButtonStopDone : the provided StopType '" + _currentType + "' is not yet managed.");
      }
      bStopDone.Text = title;
    }

    /// <summary>
    /// Updates the lStopInfo labels, as well as op the keypad button.
    /// </summary>
    protected void SetupInfo() {
      // Used on a fresh init: visibility is reset before the info texts are filled.
      SetupInfo(true);
    }

    private void SetupInfo(bool init) {
      // On init the input panel starts hidden. Only OTHER and COUPLING with _showStopInfo set
      // reveal it again.
      if (init) {
        pnInputField.Visible = false;
      }

      switch (_currentType) {

        case StopType.OTHER:
          // OTHER clears tbStop on each fresh entry, so text typed on an earlier visit is dropped.
          // With init false, only the label text changes.
          if (!_showStopInfo) break;
          lStopInfo.Text = Translate("lReason");
          if (!init) break;
          tbStop.Text = String.Empty;
          pnInputField.Visible = true;
          lSimpleLabel.Visible = false;
          break;

        // Unlike OTHER, COUPLING does not clear tbStop here, so text already in the box is kept.
        case StopType.COUPLING:
          if (!_showStopInfo) break;
          lStopInfo.Text = Translate("lLoginTrailer");
          if (!init) break;
          pnInputField.Visible = true;
          lSimpleLabel.Visible = false;
          break;

        case StopType.UNCOUPLING:
          if (!_showStopInfo) break;
          // If _currentInfo is T1, the label shows the translated trailer word followed by 'T1' in
          // single quotes. If _currentInfo is empty, it shows the translated no-trailer message
          // instead.
          this.lSimpleLabel.Text = (_currentInfo != string.Empty) ? (Translate("trailer") + " '" + _currentInfo + "'") : (Translate("NoTrailerForUncoupling"));
          if (!init) break;
          lSimpleLabel.Visible = true;
          pnInputField.Visible = false;
          break;

        // no info, only present to avoid incompletely filled switches
        case StopType.RESTING:
        case StopType.WAITING:
        case StopType.PRIVATE:
        case StopType.SLEEPING:
        case StopType.LOADINGQG:
        case StopType.GARAGEQG:
        case StopType.POLICECUSTOMS:
        case StopType.BREAKDOWN:
        case StopType.CHECKLIST:
        case StopType.DRIVETOQG:
          break;
        // NONE and any value outside the listed members reach this default and throw.
        default:
          throw new ModuleException("SetupInfo : the provided StopType '" + _currentType + "' is not yet managed.");
      }
    }

    /// <summary>
    /// ONLY PUBLIC TO GET CALLED BY MAINFORM.
    /// </summary>
    public override void TranslateCustomControls() {
      // Passes init false so a language change re-translates texts without changing visibility or
      // clearing tbStop.
      SetupTitle();
      SetupButtonStopDone();
      SetupInfo(false);
    }

    #region functions specific to StopType.COUPLING

    /// <summary>
    /// Only supported for StopType.COUPLING.
    /// Used to keep track of the value already entered before the user display the UncouplingModule.
    /// </summary>
    public object[] GetCouplingData() {
      // Reads through CouplingTrailerRef, so it throws NotSupportedException for any type but
      // COUPLING. The one-element array is the form RestoreCouplingData expects.
      return new object[] {
        CouplingTrailerRef,
      };
    }

    /// <summary>
    /// Only supported for StopType.COUPLING.
    /// Used to restore the value already entered after the user display the UncouplingModule.
    /// </summary>
    public void RestoreCouplingData(object[] data) {
      // data must hold a string at index 0, as GetCouplingData returns. An empty array throws
      // IndexOutOfRangeException, and a non-string element throws InvalidCastException.
      if (_currentType != StopType.COUPLING) {
        throw new System.NotSupportedException("RestoreCouplingData : Only COUPLING StopType is supported.");
      }
      tbStop.Text = (string)data[0];
    }

    /// <summary>
    /// Only supported for StopType.COUPLING.
    /// </summary>
    public void ResetTextBoxTrailerCoupling() {
      if (_currentType != StopType.COUPLING) {
        throw new System.NotSupportedException("ResetTextBoxTrailerCoupling : Only COUPLING StopType is supported.");
      }
      tbStop.Text = string.Empty;
    }

    /// <summary>
    /// Only supported for StopType.COUPLING.
    /// </summary>
    public void FocusTextBoxTrailerCoupling() {
      if (_currentType != StopType.COUPLING) {
        throw new System.NotSupportedException("FocusTextBoxTrailerCoupling : Only COUPLING StopType is supported.");
      }
      // InitModule calls this after ManageFocusing, so the highlight handlers are already attached
      // when focus arrives.
      ControlHelper.Focus(tbStop);
    }
    #endregion functions specific to StopType.COUPLING

    #region tbStop_GotFocus/LostFocus
    /// <summary>
    /// Attaches highlight handlers to each box given. With +=, a second call on the same box
    /// attaches a second pair.
    /// </summary>
    private void ManageFocusing(params TextBox[] textboxes) {
      foreach (TextBox tb in textboxes) {
        tb.GotFocus += new System.EventHandler(tb_GotFocus);
        tb.LostFocus += new System.EventHandler(tb_LostFocus);
      }
    }

    private void tb_LostFocus(object sender, EventArgs e) {
      SetTextBoxColor(sender, System.Drawing.Color.White);
    }

    private void tb_GotFocus(object sender, EventArgs e) {
      SetTextBoxColor(sender, System.Drawing.Color.LightGreen);
    }

    /// <summary>
    /// The as-cast makes senders that are not TextBoxes a no-op instead of an exception.
    /// </summary>
    private void SetTextBoxColor(object sender, Color color) {
      TextBox tbSender = sender as TextBox;
      if (tbSender != null) {
        tbSender.BackColor = color;
      }
    }
    #endregion tbStop_GotFocus/LostFocus

    #region scan
    /// <summary>
    /// Only COUPLING accepts scans. Every other type just plays the error sound.
    /// </summary>
    void IScannableModule.Scan(string currentScannedCode) {
      if (_currentType == StopType.COUPLING) {
        // A scanned code is written only into a visible, focused tbStop. Otherwise the user gets a
        // message asking them to select a text box first.
        bool found = SetContentIfFocusedAndVisible(tbStop, currentScannedCode);
        if (!found) {
          this.ShowConfirmMsgWithClickSound("msgChooseATextboxBeforeScanning", SoundManager.Sound.ERROR);
        }
      } else {
        PlaySound(SoundManager.Sound.ERROR);
      }
    }

    /// <summary>
    /// Replaces rather than appends the text, and returns whether it wrote anything.
    /// </summary>
    private bool SetContentIfFocusedAndVisible(TextBox textbox, string text) {
      if (textbox.Visible && textbox.Focused) {
        textbox.Text = text;
        return true;
      }
      return false;
    }
    #endregion scan
    
    /// <summary>
    /// Creates the controls, names them and wires the three click handlers. Then it adds them to
    /// modulePanel, which comes from the base class, so it must already exist when the constructor
    /// calls this.
    /// </summary>
    private void InitializeComponent() {
      this.bStopDone = new System.Windows.Forms.Button();
      this.lStopTime = new System.Windows.Forms.Label();
      this.lStop = new System.Windows.Forms.Label();
      this.lStopTimer = new System.Windows.Forms.Label();
      this.pbStopBack = new System.Windows.Forms.PictureBox();
      // 
      // bStopKeyb
      // 
      this.bStopKeyb = new Button();
      this.bStopKeyb.Name = "bStopKeyb";
      this.bStopKeyb.Click += new System.EventHandler(this.bStopKeyb_Click);
      // 
      // lStopInfo
      // 
      this.lStopInfo = new System.Windows.Forms.Label();
      this.lStopInfo.Name = "lStopInfo";
      // 
      // tbStop
      // 
      this.tbStop = new System.Windows.Forms.TextBox();
      this.tbStop.Name = "tbStop";
      // 
      // bStopDone
      // 
      this.bStopDone.Name = "bStopDone";
      this.bStopDone.Click += new System.EventHandler(this.bStopDone_Click);
      // 
      // lStopTime
      // 
      this.lStopTime.Name = "lStopTime";
      // 
      // lStop
      // 
      this.lStop.Name = "lStop";
      // 
      // lStopTimer
      // 
      this.lStopTimer.Name = "lStopTimer";
      // 
      // pbStopBack
      // 
      this.pbStopBack.Name = "pbStopBack";
      this.pbStopBack.Click += new System.EventHandler(this.pbStopBack_Click);
      // 
      // modulePanel
      // 
      this.modulePanel.Controls.Add((ITranslatableControl)this.bStopKeyb);
      this.modulePanel.Controls.Add((ITranslatableControl)this.tbStop);
      this.modulePanel.Controls.Add((ITranslatableControl)this.lStopInfo);
      this.modulePanel.Controls.Add((ITranslatableControl)this.bStopDone);
      this.modulePanel.Controls.Add((ITranslatableControl)this.lStopTime);
      this.modulePanel.Controls.Add((ITranslatableControl)this.lStop);
      this.modulePanel.Controls.Add((ITranslatableControl)this.lStopTimer);
      this.modulePanel.Controls.Add((ITranslatableControl)this.pbStopBack);
      // 
      // StopModule
      // 
      this.Name = "StopModule";
    }

    #region God forbid these
    /// <summary>
    /// Built by Utility.InitFieldPanel in the constructor. SetupInfo toggles its Visible flag.
    /// </summary>
    private System.Windows.Forms.Panel pnInputField;

    /// <summary>
    /// Created in the constructor. It shows the trailer text for UNCOUPLING and is hidden when the
    /// input panel is shown.
    /// </summary>
    private System.Windows.Forms.Label lSimpleLabel;

    /// <summary>
    /// Permettre au système d'indiquer au responsable et conducteur que le conducteur fera une mise en/hors repos;
    /// </summary>
    private System.Windows.Forms.Button bStopDone;

    /// <summary>
    /// Permettre au conducteur et au responsable de voir l'heure actuelle,
    /// </summary>
    private System.Windows.Forms.Label lStopTime;

    /// <summary>
    /// Permettre au conducteur de voir la description de la mise en/hors repos;
    /// CaptionA
    /// </summary>
    private System.Windows.Forms.Label lStop;

    /// <summary>
    /// Permettre au conducteur et au responsable de voir l'heure d'apparation de la mise en/hors repos et le temps passé dans cette mise en/hors repos;
    /// </summary>
    private System.Windows.Forms.Label lStopTimer;

    /// <summary>
    /// Permettre au conducteur: 
    /// ... De retourner au menu principal -> lStop
    /// </summary>
    private System.Windows.Forms.PictureBox pbStopBack;

    /// <summary>
    /// Permet à l'utilisateur d'indiquer les raisons justifiant la mise en/hors repos d'un conducteur;
    /// Label de pnInputField
    /// </summary>
    private System.Windows.Forms.Label lStopInfo;

    /// <summary>
    /// Permettre au conducteur d'indiquer les raisons justifiant la mise en/hors repos d'un conducteur;
    /// </summary>
    private System.Windows.Forms.Button bStopKeyb;

    /// <summary>
    /// Permettre au conducteur d'indiquer les raisons justifiant la mise en/hors repos d'un conducteur;
    /// </summary>
    private System.Windows.Forms.TextBox tbStop;
    #endregion
  }
}
