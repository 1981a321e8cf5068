/*
 * Supports the main form's signature, payment and ADR/refund screens for load and unload jobs. The
 * forward action on the signature screen copies the signature module's data into the _signature
 * fields, and ManageSignatureInfo later stores those fields as job info. InitPayment either clears
 * the payment controls or, when _isBack is set, restores them from _lastPayment; SetCounterAmount
 * then removes that payment from PaymentList so it can be entered again. The signature details
 * module is wired with exit and post-init callbacks, and its FWD exit sets _isBack and returns to
 * the signature screen. SignatureModule and SignaturePanel return null unless one of the two
 * signature config flags is on.
 */
using ServiceLocation.Services;
using Xamarin.Forms;

namespace MobileProject {
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Globalization;
  using System.IO;
  using System.Windows.Forms;
  using CompactConnectionManager;
  using CompactFormManager;
  using CompactGPSManager;
  using CompactJobManager;
  using CompactLogManager;
  using CompactModuleManager;
  using CompactSynchroManagerClient;
  using CompactTranslationManager;
  using CompactUpdateManager;
  using CompactUtilities;
  using CompactZipper;
  using LicenseManager;
  using TimeZoneHelper;
  using OpenNETCF.Windows.Forms;
  using DrawItemEventArgs=OpenNETCF.Windows.Forms.DrawItemEventArgs;

  public partial class MainFormBase
    : InvokableForm
    , IUpdatable
    , IConnectable
    , ISynchronizable
    , ILoggable
    , IGeofencingable
    , IJob
    , ISignatureDetailsUser
        {

    #region Methods (123)

    #region Public Methods (34)

    /// <summary>
    /// The base version always throws, so a derived form has to override this before it can use it.
    /// </summary>
    public virtual object GetPackagingJobSubmodule () {
      Logger.In();
      throw new Exception("You must override GetPackagingJobSubmodule to use the PackagingModule");
    }

    /// <summary>
    /// Builds the text for the signature details screen. Load and unload jobs get the signature
    /// module's info and, when the matching capacity flag is on, a load capacity line. Every other
    /// job type gets an empty string.
    /// </summary>
    public virtual string GetSignatureDetails () {
      Logger.In();
      StringWriter payload = new StringWriter();
      if(CurrentJobIsLoadJob() || CurrentJobIsUnloadJob()){
        // SignatureModule returns null when both signature flags are off, so this path relies on
        // one of them being enabled.
        SignatureModule.WriteSignatureInfo(payload);
        if((CurrentJobIsLoadJob() && JobMgrConfig.LoadCapactityAtLoadingEnabled)
           || (CurrentJobIsUnloadJob() && JobMgrConfig.LoadCapactityAtUnloadingEnabled)){
          // F2 rounds to two decimals, so a LoadCapacity of 87.456 is written as the translated
          // label followed by ": 87.46%".
          payload.WriteLine("{0}: {1:F2}%", Translate("LoadCapacity"), LoadCapacity);
        }
      }
      return payload.ToString();
    }

    /// <summary>
    /// Always throws in the base class, so derived forms must override it.
    /// </summary>
    public virtual object GetSignatureJobSubmodule () {
      Logger.In();
      throw new Exception("You must override GetSignatureJobSubmodule to use the SignatureModule");
    }

    protected virtual void InitCustomSignatureDetails () {
      Logger.In();
    }

    public virtual void InitCustomSignature () {
      Logger.In();
    }

    public void InitCustomPackaging () {
      Logger.In();
    }

    public virtual void OnCustomPackagingClick () {
      Logger.In();
    }

    /// <summary>
    /// Going back only aborts the sub-screen and stores no signature data.
    /// </summary>
    public void OnBackSignatureModule () {
      Logger.In();
      PlaySound(SoundManager.Sound.CLICK);
      AbortPhaseActivitySubScreen();
    }

    /// <summary>
    /// If a derived class turns verification off, the phase finishes at once. Otherwise
    /// verification must succeed, and on failure the user stays on the screen after the error
    /// message.
    /// </summary>
    public void OnFwdSignatureModule () {
      Logger.In();
      if(!MustVerifySignatureAndManageInfo() || VerifySignatureAndManageInfo()){
        PlaySound(SoundManager.Sound.CLICK);
        FinishPhase(true, true);
      }
    }

    public void OnDetailsSignatureModule () {
      Logger.In();
      PlaySound(SoundManager.Sound.CLICK);
      _this.GoToSignatureDetailsScreen();
    }

    public void PreInitPackagingModule () {
      Logger.In();
    }

    /// <summary>
    /// Turns a null from the overridable getter into a NullReferenceException with a named message
    /// at the point of use.
    /// </summary>
    private object SignatureDetailsJobSubmodule {
      get {
        object returnValue = GetSignatureDetailsJobSubmodule ();
        if(returnValue == null) {
          throw new NullReferenceException("SignatureDetailsJobSubmodule is null");
        } else {
          return returnValue;
        }
      }
    }

    #endregion Public Methods

    #region Protected Methods (57)

    #region Static Methods (1)

    /// <summary>
    /// Converts a string containing the value of the Payment into a double.
    /// </summary>
    protected static double ConvertPaymentAmountToDouble(string text) {
      Logger.In();
      // Parsing is delegated entirely to JobMgr, so the accepted number formats are decided there.
      return JobMgr.ConvertPaymentAmountToDouble(text);
    }

    #endregion Static Methods

    #region Non-Static Methods (56)

    protected void AbortPayment() {
      Logger.In();

    }

    [Obsolete("Use PackagingModule instead (issue 8385).", true)]
    protected void AbortPackaging() {
      Logger.In();
    }

    [Obsolete("void AbortSignature() is obsolete. Use the SignatureModule instead.", true)]
    protected void AbortSignature () {
      Logger.In();
    }

    [Obsolete("Use PackagingModule instead (issue 8385).", true)]
    protected void ClearPackagingInfo() {
      Logger.In();
    }

    protected virtual void ClearCustomPackagingInfo () {
      Logger.In();
    }

    protected void ClearPaymentInfo() {
      Logger.In();

      // -1 marks the counter as unset, so the next SetCounterAmount fetches a fresh index instead
      // of stepping back.
      _counterAmount = -1;
      _lastPayment = null;
      PaymentList.Clear();
    }

    /// <summary>
    /// Clear the signature info; used when navigating machine states
    /// </summary>
    protected void ClearSignatureInfo () {
      // An empty _signeeName makes ManageSignatureInfo store nothing, so cleared info stays
      // unsaved until a new verification succeeds.
      Logger.In();

      _signature = string.Empty;
      _signeeName = string.Empty;
      _signatureComment = string.Empty;
      _signatureDate = DateTime.MinValue;
    }

    /// <summary>
    /// Prepares the payment screen. A fresh entry clears all three controls. A return restores
    /// method, currency and amount from _lastPayment, then resets only the controls whose stored
    /// value could not be found in their lists.
    /// </summary>
    protected void InitPayment() {
      Logger.In();

      ListBox2Derived methodsToPay = _this.GetListBoxMethodsToPay();
      VScrollBar methodsToPayScollBar = _this.GetVScrollBarMethodsToPay();
      ComboBox currencyComboBox = _this.GetComboBoxCurrency();
      TextBox paymentAmount = _this.GetTextBoxPaymentAmount();
      if(paymentAmount != null) {
        // Caps how many characters the amount box accepts at PaymentMaxDigits.
        paymentAmount.MaxLength = PaymentMaxDigits;
      }

      SetTitle("Payment");
      if(!_isBack) {
        ResetPaymentScreen(methodsToPay, methodsToPayScollBar, currencyComboBox, paymentAmount, true, true, true);
      } else {
        // Restore the info previously entered
        int methodIndex = ListBoxHelper.GetIndexOf(methodsToPay, " " + _lastPayment.Method);
        if(methodIndex > -1) {
          methodsToPay.SelectedIndex = methodIndex;
          ListBoxHelper.ScrollbarManagement(methodsToPay, methodsToPayScollBar, methodIndex);
        }

        int currencyIndex = ControlHelper.GetIndexOf(currencyComboBox, " " + _lastPayment.Currency);
        if(currencyIndex > -1) {
          currencyComboBox.SelectedIndex = currencyIndex;
        }
        // Formatting with en-US always writes a period as the decimal separator, whatever the
        // device culture is.
        paymentAmount.Text = _lastPayment.Value.ToString(new CultureInfo("en-US"));

        // The amount flag is false because the amount was just restored above.
        ResetPaymentScreen(methodsToPay, methodsToPayScollBar, currencyComboBox, paymentAmount,
                           methodIndex == -1, currencyIndex == -1, false);
      }

     
      // Must run after the restore, because on a return it takes _lastPayment out of PaymentList.
      SetCounterAmount();

      _this.InitCustomPayment();
    }
   
    [Obsolete("Use PackagingModule instead (issue 8385).", true)]
    protected void InitPackaging() {
      Logger.In();
    }

    [Obsolete("Use PackagingModule instead (issue 8385).", true)]
    protected void PackagingClick() {
      Logger.In();
    }

    [Obsolete("Use PackagingModule instead (issue 8385).", true)]
    protected void PackagingDone () {
      Logger.In();

    }

    [Obsolete("Use PackagingModule instead (issue 8385).", true)]
    protected void PackagingDone (bool morePackaging) {
      Logger.In();
    }

    [Obsolete("Use PackagingModule instead (issue 8385).", true)]
    protected void PackagingInfoClick() {
      Logger.In();

    }

    [Obsolete("Use PackagingModule instead (issue 8385).", true)]
    protected void PackagingInfoClick(SoundManager.Sound sound) {
      Logger.In();
    }

    protected void PaymentDone() {
      Logger.In();

    }


    /// <summary>
    /// This function is called when the user clicks on the Method of Payment ListBox
    /// </summary>
    protected void PaymentMethodToPayClick() {
      Logger.In();

      ListBox2Derived methodsToPay = _this.GetListBoxMethodsToPay();
      // Only a selection inside 0..Count-1 plays the click; any other index is reset to -1.
      if(methodsToPay.SelectedIndex > -1 && methodsToPay.SelectedIndex < methodsToPay.Items.Count) {
        PlaySound(SoundManager.Sound.CLICK);
      } else {
        // At startup the selected index may swap with a none existing value
        methodsToPay.SelectedIndex = -1;
      }
    }

    [Obsolete("Use PackagingModule instead (issue 8385).", true)]
    protected void OnPackagingDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e) {
      Logger.In();
    }

    /// <summary>
    /// Handles the list box draw items
    /// </summary>
    protected void OnPaymentDrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e) {
      Logger.In();

      ListBoxHelper.StandardDrawItem(_this.GetListBoxMethodsToPay(), e);
    }

    protected void ShowADR (bool shown, Panel pnADR) {
      Logger.In();

      // A null panel is ignored, so forms without an ADR panel can still call this.
      if(pnADR != null) {
        pnADR.Visible = shown;
      }
    }

    protected void ShowRefund(bool shown, Panel pnRefund, Label lRefund, bool onDetailsPlanning) {
      Logger.In();

      if(pnRefund != null && lRefund != null) {
        if(shown) {
          // Shows the selected job's total when on the planning details screen and the current
          // total otherwise, with a euro suffix; for example 15 is shown as "15 €".
          lRefund.Text = (onDetailsPlanning ? _selectedJobTotalRefund.ToString() : _this.GetTotalRefund().ToString()) + " €";
        }
        pnRefund.Visible = shown;
      }
    }

    /// <summary>
    /// Use this method for load and unload jobs if there is special info to store in database
    /// </summary>
    protected virtual void ManageCustomPaymentInfo() {
      Logger.In();

      // Payments are stored only when a payment mode is on and at least one payment exists. They
      // are stored as one XML description under "PAYMENTS", dated with PaymentList.GetFirstDate().
      if((JobMgrConfig.PaymentEnabled || JobMgrConfig.FreePaymentEnabled) && PaymentList.Count > 0){
        DateTime firstPaymentDate = PaymentList.GetFirstDate();
        AddUniqueJobInfoForPhase("PAYMENTS", PaymentList.GetXmlDescription(), firstPaymentDate);
      }
    }

    /// <summary>
    /// Use this method for load and unload jobs if there is special info to store in database
    /// </summary>
    protected virtual void ManageCustomPackagingInfo (string jobTypeStr) {
      Logger.In();
    }

    /// <summary>
    /// Place holder to allow the inheriting class to specify the formating for the info display
    /// This is limited to the information held in the CustomPackaging class since the main package
    /// info is already shown
    /// </summary>
    [Obsolete("Use PackagingModule instead (issue 8385).", true)]
    protected virtual string GetCustomPackagingToDisplay(Packaging packaging) {
      Logger.In();
      return Translate("PackagingDelivered") + ": " + packaging.Delivered + " - " + Translate("PackagingTaken") + ": " + packaging.Taken;
    }

    protected void OnShowADROrRefund(bool shown, TextBox tbContent, PictureBox pbContentComplete, bool onDetailsPlanning) {
      Logger.In();

      // When a banner is shown, the text box moves down and gets shorter. On the details screen
      // the shown layout is y=166 with height 77 and the hidden layout is y=138 with height 105,
      // so both end at 243 before scaling by _screenScale.
      if(tbContent != null && pbContentComplete != null) {
        if (shown) {
          tbContent.Location = new Point(_screenScale, (onDetailsPlanning ? 166 : 200) * _screenScale);
          tbContent.Size = new Size(198 * _screenScale, (onDetailsPlanning ? 77 : 50) * _screenScale);
          pbContentComplete.Location = new Point(203 * _screenScale, (onDetailsPlanning ? 166 : 200) * _screenScale);
        } else {
          tbContent.Location = new Point(_screenScale, (onDetailsPlanning ? 138 : 173) * _screenScale);
          tbContent.Size = new Size(198 * _screenScale, (onDetailsPlanning ? 105 : 76) * _screenScale);
          pbContentComplete.Location = new Point(203 * _screenScale, (onDetailsPlanning ? 138 : 173) * _screenScale);
        }
      }
    }

    /// <summary>
    /// Decides whether an ADR or refund banner is needed and shows or hides it. A refund counts
    /// only when one is requested, PaymentEnabled is on and the relevant total is above zero; ADR
    /// depends only on _selectedJobIsThereADR.
    /// </summary>
    private bool DisplayADROrRefund(bool refund, bool onDetailsPlanning) {
      Logger.In();

      bool result = false;
      bool refundToHandle = false;

      if(refund && JobMgrConfig.PaymentEnabled) {
        refundToHandle = (onDetailsPlanning && _selectedJobTotalRefund > 0) || (!onDetailsPlanning && _this.GetTotalRefund() > 0);
      }

      bool adrToHandle = _selectedJobIsThereADR;

      // The non-short-circuit & and | give the same result as && and ||. For example, refund=false
      // with ADR present gives true, and the refund panel stays hidden.
      result = (refund & refundToHandle) | adrToHandle;

      // The layout is set first, then each panel gets its own flag. ShowRefund is passed false
      // whenever refund was not requested.
      _this.OnShowADROrRefund(result, onDetailsPlanning);
      _this.ShowRefund(refundToHandle, onDetailsPlanning);
      _this.ShowADR(adrToHandle, onDetailsPlanning);

      return result;
    }

    private void DisplayADR() {
      Logger.In();
      // The ADR overloads pass refund=false, so only the ADR flag matters, and they discard the
      // result.
      DisplayADROrRefund(false, false);
    }

    private void DisplayADR(bool onDetailsPlanning) {
      Logger.In();
      DisplayADROrRefund(false, onDetailsPlanning);
    }

    private bool DisplayADROrRefund() {
      Logger.In();
      // The refund overloads pass refund=true and return whether any banner was shown.
      return DisplayADROrRefund(true, false);
    }

    private bool DisplayADROrRefund(bool onDetailsPlanning) {
      Logger.In();
      return DisplayADROrRefund(true, onDetailsPlanning);
    }

    private void ManageSignatureInfo() {
      Logger.In();

      // Nothing is stored without a signee name. The comment is stored only when it is non-empty,
      // and all entries share the captured _signatureDate.
      if(_signeeName != string.Empty) {
        AddUniqueJobInfo("SIGNEE_NAME", _signeeName, _signatureDate);
        AddUniqueJobInfo("SIGNATURE", _signature, _signatureDate);
        if(_signatureComment != string.Empty) {
          AddUniqueJobInfo("SIGNATURE_COMMENT", _signatureComment, _signatureDate);
        }
      }
    }

    /// <summary>
    /// The default is true. An override returning false lets the forward action finish the phase
    /// without touching the signature fields.
    /// </summary>
    protected virtual bool MustVerifySignatureAndManageInfo () {
      Logger.In();
      return true;
    }

    private bool VerifySignatureAndManageInfo () {
      Logger.In();
      bool ok = false;

      // With both signature flags off this returns false without any message, so the forward
      // action does nothing unless MustVerifySignatureAndManageInfo is overridden.
      if(JobMgrConfig.SignatureAtLoadingEnabled || JobMgrConfig.SignatureAtUnloadingEnabled) {
        string signature = SignatureModule.Signature.GetSignatureString();
        // An empty signature is checked before an empty contact, so only the first failing check
        // is reported to the user.
        if (signature == string.Empty) {
          ShowConfirmMsg("msgSignatureEmpty", SoundManager.Sound.ERROR);
          PlaySound(SoundManager.Sound.CLICK);
        } else if (SignatureModule.Contact == string.Empty) {
          ShowConfirmMsg("msgSignatureContactEmpty", SoundManager.Sound.ERROR);
          PlaySound(SoundManager.Sound.CLICK);
        } else {
          _signature = signature;
          _signeeName = SignatureModule.Contact;
          _signatureComment = SignatureModule.Comment;
          _signatureDate = TimeZoneHelper.DateTimeNow();
          ok = true;
        }
      }
      return ok;
    }

    [Obsolete("void SignatureDone() is obsolete. Use the SignatureModule instead.", true)]
    protected void SignatureDone () {
      Logger.In();
    }

    private void SignatureDetailsSignClick () {
      Logger.In();

      // Sets the shared _isBack flag, which other init code such as InitPayment reads to restore
      // earlier values instead of resetting.
      _isBack = true;
      PlaySound(SoundManager.Sound.CLICK);
      _this.GoToSignatureScreen();
    }

    private void SetCounterAmount() {
      Logger.In();

      // An unset counter (-1) takes the next index. On a return the counter steps back and
      // _lastPayment is removed so it can be re-entered. In any other case the counter is left
      // unchanged.
      if(_counterAmount == -1) {
        _counterAmount = GetNextAmountIndex();
      } else if(_isBack) {
        _counterAmount = GetPreviousAmountIndex();
        PaymentList.Remove(_lastPayment);
      }
    }

    /// <summary>
    /// Creates the module, attaches its exit and post-init callbacks, then registers it under the
    /// key from GetSignatureDetailsJobSubmodule. Registration throws if that override is missing or
    /// returns null.
    /// </summary>
    private void SetupSignatureDetailsModule () {
      Logger.In();

      _signatureDetailsModule = new SignatureDetailsModule(this, this);

      SignatureDetailsModule.Exit = ExitSignatureDetailsModule;
      SignatureDetailsModule.PostInit += PostInitSignatureDetailsModule;

      AddJobSubmodule(SignatureDetailsJobSubmodule, SignatureDetailsModule);
    }

    #region Event Trigger (1)

    private void ExitSignatureDetailsModule() {
      Logger.In();
      // Only FWD (the sign button) is acted on; any other exit reason is just logged.
      switch(SignatureDetailsModule.ExitReason) {
        case SignatureDetailsModule.ExitReasonEnum.FWD:
          SignatureDetailsSignClick();
          break;
        default:
          _moduleMgr.LogUnhandledExitReason<SignatureDetailsModule.ExitReasonEnum>("ExitSignatureDetailsModule", SignatureDetailsModule.ExitReason);
          break;
      }
    }

    #endregion Event Trigger

    #region Event Handler (1)

    private void PostInitSignatureDetailsModule (ModuleBase sender, bool isBack) {
      Logger.In();

      // The isBack argument is ignored, so the custom hook runs on every initialisation.
      InitCustomSignatureDetails();
    }

    #endregion Event Handler

    #endregion Non-Static Methods

    #endregion Protected Methods

    #region Private Methods (32)

    #region Non-Static Methods (32)

    /// <summary>
    /// Always throws in the base class. It must be overridden before SetupSignatureDetailsModule
    /// runs.
    /// </summary>
    protected virtual object GetSignatureDetailsJobSubmodule () {
      Logger.In();
      throw new Exception("You must override GetSignatureDetailsJobSubmodule to use the PackagingModule");
    }

    /// <summary>
    /// Each flag resets one control. The list is scrolled to the top with no selection, the
    /// currency goes to the first item or to none when the list is empty, and the amount box is
    /// emptied.
    /// </summary>
    private void ResetPaymentScreen(ListBox2Derived lbPaymentMethodToPay, VScrollBar vsPaymentWayToPay,
                                    ComboBox cbPaymentCurrency, TextBox tbPaymentAmount, bool lbMethodToPay, bool cbCurrency, bool tbAmount) {
      Logger.In();

      if(lbMethodToPay) {
        ListBoxHelper.ScrollbarManagement(lbPaymentMethodToPay, vsPaymentWayToPay, 0);
        lbPaymentMethodToPay.SelectedIndex = -1;
      }

      if(cbCurrency) {
        if(cbPaymentCurrency.Items.Count > 0) {
          cbPaymentCurrency.SelectedIndex = 0;
        } else {
          cbPaymentCurrency.SelectedIndex = -1;
        }
      }

      if(tbAmount) {
        tbPaymentAmount.Text = string.Empty;
      }
    }

    #endregion Non-Static Methods

    #endregion Private Methods

    #region Properties (11)

    /// <summary>
    /// Signature module panel. Null if SignatureModule is not enabled.<br />
    /// PRO-3646: now, panel is returned via SignatureModule.ModulePanel and set back SignatureModule to protected.
    /// </summary>
    protected Panel SignaturePanel {
      get {
        // Returns null when both signature flags are off, so callers must check for null before
        // using the panel.
        if(JobMgrConfig.SignatureAtLoadingEnabled || JobMgrConfig.SignatureAtUnloadingEnabled) {
          return SignatureModule.ModulePanel;
        } else {
          return null;
        }
      }
    }

    /// <summary>
    /// Signature module. Null if SignatureModule is not enabled.
    /// </summary>
    protected SignatureModule SignatureModule{
      get{
        // Gated by the same two flags as SignaturePanel, so both are null together.
        if(JobMgrConfig.SignatureAtLoadingEnabled || JobMgrConfig.SignatureAtUnloadingEnabled){
          return _moduleMgr.SignatureModule;
        } else {
          return null;
        }
      }
    }

    #endregion Properties

    #endregion Methods
  }
}
