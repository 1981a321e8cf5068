/*
 * Provides a base user control for screen modules, where nearly every helper forwards to an IUser
 * host that is supplied through the protected constructor. Messages, sounds, translation,
 * parameters and synchronised calls all reach the host through the checked User property, so a
 * module built with the parameterless constructor fails on first use. The host drives a module by
 * calling Init, which fires PreInit, then the virtual InitModule, then PostInit, and by calling
 * ModuleLib.IModule.OnShow, which runs the virtual OnShow and then PostShow. A module leaves by
 * calling ExitModule, which records ExitDate and invokes the Exit handler; Reset clears that date.
 */
using System;
using OpenNETCF.Windows.Forms;
using CompactFormManager;
using CompactPersistenceManager;
using CompactListManager;
using CompactTranslationManager;
using CompactLogManager;
using CompactUtilities;
using TimeZoneHelper;

namespace CompactModuleManager {
  public class ModuleBase : System.Windows.Forms.UserControl, IModule, ModuleLib.IModule {
    /// <summary>
    /// Exception for module errors; the string constructor puts a line break before the message, so
    /// the text starts on its own line.
    /// </summary>
    public class ModuleException : System.Exception {
      public ModuleException() {
      }
      public ModuleException(string message)
        : base("\r\n" + message) {
      }
    }
    public delegate void ExitHandler();
    private ExitHandler _exit;
    /// <summary>
    /// Write-only; the handler set here is what ExitModule invokes, and without one ExitModule does
    /// nothing.
    /// </summary>
    public ExitHandler Exit {
      set { _exit = value; }
    }
    /// <summary>
    /// The exit time is stored before the handler runs, so code reached from the handler already
    /// sees the new ExitDate.
    /// </summary>
    protected void ExitModule() {
      if (_exit != null) {
        _exitDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
        _exit();
      }
    }

    /// <summary>
    /// MinValue means no recorded exit, either since construction or since the last Reset.
    /// </summary>
    private DateTime _exitDate = DateTime.MinValue;

    protected const bool _EMPTY_RETURN_CANCEL = true;

    #region IUser
    /// <summary>
    /// Contract the hosting form must fulfil; members used below but not declared here come from
    /// the inherited interfaces.
    /// </summary>
    public interface IUser : IInvokableForm, OpenNETCF.Windows.Forms.IInvokable, ITranslatable {
      MobileList GetMobileList(string groupName);
      string GetParameterString(string paramName);

      int _screenScale { get; }

      string GetDeviceParameterString(string paramName);
      string GetDeviceOrProjectParameterString(string paramName);
      void ManageSyncEvent(CompactUtilities.MethodCallInvoker method, string callingMethodName);
      void ManageSyncEvent(CompactUtilities.MethodCallInvoker method, object[] parameters, string callingMethodName);
      void ManageSyncEvent(CompactUtilities.ConfirmFormCallInvoker method, string callingMethodName);
      void NavigateToQG();

      void ShowStops();
    }
    #endregion

    IUser _user;
    bool _disposed = false;

    public ModuleBase() {

      InitializeComponent();

    }

    /// <summary>
    /// EnableUser runs before InitializeComponent, so a null host throws before any control is
    /// created.
    /// </summary>
    protected ModuleBase(IUser user) {
      EnableUser(user);
      InitializeComponent();
    }

    private void EnableUser(IUser user) {
      if (user == null) {
        throw new ArgumentNullException("EnableUser() ERROR : provided IUser is null");
      }

      _user = user;
    }

    public bool IsDisposed {
      get { return _disposed; }
    }
    public void Dispose() {
      Dispose(true);
    }

    private bool IsUser {
      get { return _user != null; }
    }

    /// <summary>
    /// Use this instead of the field so a missing host raises ApplicationException with a clear
    /// message.
    /// </summary>
    protected IUser User {
      get { CheckIsUser(); return _user; }
    }

    /// <summary>
    /// Reads the field without the host check and can return null.
    /// </summary>
    protected IInvokableForm InvokableUser {
      get { return _user; }
    }

    private void CheckIsUser() {
      if (!IsUser) {
        throw new ApplicationException("CheckIsUser(): IUser is null!");
      }
    }

    protected virtual void InitModule(bool isBack) {
    }

    protected void PlaySound(SoundManager.Sound sound) {
      User.PlaySound(sound);
    }

    protected string Translate(string key) {
      return User.Translate(key);
    }

    /// <summary>
    /// Falls back to the key itself when translation yields null or empty, e.g. "Save" with no
    /// entry returns "Save".
    /// </summary>
    protected string TranslateIfPossible(string key) {
      string translatedKey = Translate(key);

      if (string.IsNullOrEmpty(translatedKey))
        return key;

      return translatedKey;
    }

    protected void ShowConfirmMsg(string key, SoundManager.Sound sound) {
      User.ShowConfirmMsg(key, sound);
    }

    protected void ShowConfirmMsg(string key, SoundManager.Sound sound, int fontSize) {
      User.ShowConfirmMsg(key, sound, fontSize);
    }

    /// <summary>
    /// Shows the message, then plays the OK sound on top of the given sound.
    /// </summary>
    protected void ShowConfirmMsgWithClickSound(string key, SoundManager.Sound sound) {
      ShowConfirmMsg(key, sound);
      PlaySound(SoundManager.Sound.OK);
    }
    protected void ShowConfirmMsgWithClickSound(string key, bool translate, SoundManager.Sound sound) {
      User.ShowConfirmMsgWithClick(key, translate, sound);
    }
    protected void ShowConfirmMsg(string key, bool translate, SoundManager.Sound sound) {
      User.ShowConfirmMsg(key, translate, sound);
    }

    protected void ShowConfirmMsg(string key, bool translate, SoundManager.Sound sound, int fontSize) {
      User.ShowConfirmMsg(key, translate, sound, fontSize);
    }

    protected void ShowConfirmText(string key, string text, SoundManager.Sound sound) {
      User.ShowConfirmText(key, text, sound);
    }

    /// <summary>
    /// Passes -1 as the font size to the three-argument overload.
    /// </summary>
    protected void ShowConfirmMsgIfNeeded(string key, SoundManager.Sound sound) {
      ShowConfirmMsgIfNeeded(key, sound, -1);
    }

    /// <summary>
    /// A null or empty key shows nothing and plays no sound, so callers can pass an optional
    /// message directly.
    /// </summary>
    protected void ShowConfirmMsgIfNeeded(string key, SoundManager.Sound sound, int fontSize) {

      if (!String.IsNullOrEmpty(key)) {
        ShowConfirmMsg(key, sound, fontSize);
        PlaySound(SoundManager.Sound.OK);
      }
    }

    protected void ShowYesNoMsg(string key, SoundManager.Sound sound) {
      User.ShowYesNoMsg(key, sound);
    }

    /// <summary>
    /// This overload always asks the host to translate the key.
    /// </summary>
    protected void ShowYesNoMsg(string key, SoundManager.Sound sound, Action<System.Windows.Forms.DialogResult> OnFinishedCallback) {
      User.ShowYesNoMsg(key, true, sound, OnFinishedCallback);
    }

    protected void ShowYesNoMsg(string key, SoundManager.Sound sound, int fontSize) {
      User.ShowYesNoMsg(key, sound, fontSize);
    }

    /// <summary>
    /// Unlike the confirm variant, this adds no OK sound and only forwards to ShowYesNoMsg.
    /// </summary>
    protected void ShowYesNoMsgWithClickSound(string key, SoundManager.Sound sound) {
      ShowYesNoMsg(key, sound);
    }

    protected void ShowYesNoMsgWithClickSound(string msg, bool translate, SoundManager.Sound sound) {
      User.ShowYesNoMsgWithClickSound(msg, translate, sound);
    }

    protected void ShowYesNoMsg(string key, bool translate, SoundManager.Sound sound) {
      User.ShowYesNoMsg(key, translate, sound);
    }

    protected void ShowYesNoMsg(string key, bool translate, SoundManager.Sound sound, Action<System.Windows.Forms.DialogResult> OnFinishedCallback) {
      User.ShowYesNoMsg(key, translate, sound, OnFinishedCallback);
    }

    protected void ShowYesNoMsg(string key, bool translate, SoundManager.Sound sound, int fontSize) {
      User.ShowYesNoMsg(key, translate, sound, fontSize);
    }

    protected void SetTitle(string title) {
      User.SetTitle(title);
    }

    protected MobileList GetMobileList(string mobileListGroupName) {
      return User.GetMobileList(mobileListGroupName);
    }

    /// <summary>
    /// Passes Translate as the delegate, so the helper translates through this module's host.
    /// </summary>
    protected string GetTranslatedMobileListElementCodeForListBox(MobileListElement mle) {
      return ListBoxHelper.GetTranslatedMobileListElementCodeForListBox(mle,
	     new ListBoxHelper.Translate(Translate));
    }

    /// <summary>
    /// Marked as an error, so any call to it fails at compile time; override
    /// TranslateCustomControls instead.
    /// </summary>
    [Obsolete("void CultureChanged() is obsolete. User void TranslateCustomControls() instead.", true)]
    public virtual void CultureChanged() {
    }

    public virtual void TranslateCustomControls() {
    }

    protected static void SetListBoxHeight(ListBox2Derived listBox, int itemCount) {
    }

    protected void AdjustScrollbar(ListBox2Derived listbox, System.Windows.Forms.VScrollBar sb) {
    }

    protected void SetupListBoxAndScrollbar(ListBox2Derived lb, System.Windows.Forms.VScrollBar sb, bool ownerDrawFixed) {
    }

    /// <summary>
    /// Only sets the item's text and background colours from the given values.
    /// </summary>
    protected static void DrawItem(ListItemDerived item, DrawItemEventArgs e, System.Drawing.Color textColor, System.Drawing.Color backgroundColor) {
      item.TextColor = textColor;
      item.BackgroundColor = backgroundColor;
    }

    /// <summary>
    /// Bounds check: any index outside 0..Count-1, such as SelectedIndex -1 when nothing is
    /// selected, returns null.
    /// </summary>
    protected static ListItemDerived GetListboxItemOrNull(ListBox2Derived listbox, int index) {
      if ((index >= 0) && (index < listbox.Items.Count))
        return listbox.Items[index];

      return null;
    }

    protected static ListItemDerived GetListboxSelectedItemOrNull(ListBox2Derived listbox) {
      return GetListboxItemOrNull(listbox, listbox.SelectedIndex);
    }

    /// <summary>
    /// Sets the out value to null when nothing is selected, otherwise to the selected item's Tag
    /// cast to T, which throws InvalidCastException if the Tag holds another type.
    /// </summary>
    protected static void RefreshSelectedItem<T>(ListBox2Derived lb, out T selectedItem) where T : class {
      ListItemDerived item = GetListboxSelectedItemOrNull(lb);

      if (item == null) {
        selectedItem = default(T);
      } else {
        selectedItem = (T)item.Tag;
      }
    }

    /// <summary>
    /// Error-level Obsolete stops compilation of any caller; the body clears the list, then adds
    /// one item per element, with its text from itemText and the element in Tag.
    /// </summary>
    [Obsolete("static void FillListBox<T>(ListBox2Derived listBox, IEnumerable<T> items, Converter<T, string> itemText) is obsolete. Use ControlHelper.AddListBoxItem()/ControlHelper.DeleteListBoxItem()/ControlHelper.FillListBox() instead.", true)]
    protected static void FillListBox<T>(ListBox2Derived listBox, System.Collections.Generic.IEnumerable<T> items, Converter<T, String> itemText) {
      listBox.Items.Clear();

      foreach (T item in items) {
        ListItemDerived i = new ListItemDerived(itemText(item));
        i.Tag = item;

        listBox.Items.Add(i);
      }
    }

    /// <summary>
    /// Fixed-result helpers that can be passed wherever a one-argument predicate or action delegate
    /// is expected.
    /// </summary>
    protected static bool AlwaysFalse(object o) { return false; }
    protected static bool AlwaysTrue(object o) { return true; }

    protected static void DoNothing(object o) { }

    public delegate void InitEventHandler(ModuleBase sender, bool isBack);

    public event InitEventHandler PostInit;

    public event InitEventHandler PreInit;

    public DateTime ExitDate {
      get {
        return (_exitDate);
      }
    }

    /// <summary>
    /// Order is fixed: PreInit handlers, then the subclass's InitModule, then PostInit handlers,
    /// each receiving the same isBack flag.
    /// </summary>
    public void Init(bool isBack) {
      if (PreInit != null)
        PreInit(this, isBack);

      InitModule(isBack);

      if (PostInit != null)
        PostInit(this, isBack);
    }

    /// <summary>
    /// Clears the recorded exit so ExitDate reads MinValue again; overrides should call this base.
    /// </summary>
    public virtual void Reset() {
      _exitDate = DateTime.MinValue;
    }

    public System.Windows.Forms.Panel ModulePanel {
      get {
        return modulePanel;
      }
    }

    public event Action PostShow;

    /// <summary>
    /// Explicit interface entry point, so the host triggers showing; the subclass hook runs before
    /// PostShow subscribers.
    /// </summary>
    void ModuleLib.IModule.OnShow() {
      OnShow();
      if (PostShow != null) {
        PostShow();
      }
    }

    protected virtual void OnShow() {
    }

    public delegate void ListBoxFilledEventHandler();
    public event ListBoxFilledEventHandler ListBoxFilled;

    /// <summary>
    /// Refreshing the panel right after showing or hiding the wait notice makes the change visible
    /// before the calling code continues.
    /// </summary>
    protected void ShowNotifWait() {
      User.ShowNotifWait();
      RefreshModule();
    }

    protected void HideNotifWait() {
      User.HideNotifWait();
      RefreshModule();
    }

    protected void OnListBoxFilled() {
      if (this.ListBoxFilled != null) {
        this.ListBoxFilled();
      }
    }

    protected string GetDeviceOrProjectParameterString(string paramName) {
      return User.GetDeviceOrProjectParameterString(paramName);
    }

    protected string GetDeviceParameterString(string paramName) {
      return User.GetDeviceParameterString(paramName);
    }

    protected string GetParameterString(string paramName) {
      return User.GetParameterString(paramName);
    }

    /// <summary>
    /// Joins with an underscore, e.g. "scan" and "timeout" give "scan_timeout"; a null or empty
    /// prefix returns the basename alone.
    /// </summary>
    protected static string GetParamName(string prefix, string basename) {
      if (!String.IsNullOrEmpty(prefix))
        return (prefix + "_" + basename);
      else
        return basename;
    }

    /// <summary>
    /// Reassigns AutoScaleDimensions to its own value while layout is suspended, and
    /// ResumeLayout(true) then runs the pending layout.
    /// </summary>
    protected void ForceLayout() {
      SuspendLayout();
      AutoScaleDimensions = AutoScaleDimensions;
      ResumeLayout(true);
    }

    /// <summary>
    /// Control.Update repaints the panel's invalidated areas at once rather than waiting for the
    /// message loop.
    /// </summary>
    protected void RefreshModule() {
      this.modulePanel.Update();
    }

    #region Components

    /// <summary>
    /// These three overloads use the field directly, bypassing the CheckIsUser test done by User.
    /// </summary>
    protected void ManageSyncEvent(CompactUtilities.MethodCallInvoker method, string callingMethodName) {
      this._user.ManageSyncEvent(method, callingMethodName);
    }

    protected void ManageSyncEvent(CompactUtilities.MethodCallInvoker method, object[] parameters, string callingMethodName) {
      this._user.ManageSyncEvent(method, parameters, callingMethodName);
    }

    protected void ManageSyncEvent(CompactUtilities.ConfirmFormCallInvoker method, string callingMethodName) {
      this._user.ManageSyncEvent(method, callingMethodName);
    }

    /// <summary>
    /// Forwards to the module manager instance returned by ModuleMgr.GetModuleMgr().
    /// </summary>
    protected void LogUnhandledExitReason<T>(string methodName, T value) {
      ModuleMgr.GetModuleMgr().LogUnhandledExitReason<T>(methodName, value);
    }
    #endregion

    #region dispose
    /// <summary>
    /// Each log call is wrapped in its own empty catch so a logging failure cannot stop disposal;
    /// IsDisposed turns true only after base disposal finishes.
    /// </summary>
    protected override void Dispose(bool disposing) {
      try {
        CompactLogManager.Logger.Debug("ModuleBase disposing.");
      } catch {
      }
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);

      _disposed = true;

      try {
        CompactLogManager.Logger.Debug("ModuleBase disposed.");
      } catch {
      }
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support,do not modify
    /// the contents of this method with the code editor
    /// </summary>
    private void InitializeComponent() {
      this.modulePanel = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // modulePanel
      // 
      this.modulePanel.Location = new System.Drawing.Point(0, 0);
      this.modulePanel.Name = "modulePanel";
      this.modulePanel.Size = new System.Drawing.Size(240, 294);
      // 
      // ModuleBase
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.modulePanel);
      this.Name = "ModuleBase";
      this.Size = new System.Drawing.Size(743, 491);
      this.ResumeLayout(false);
    }
    #endregion

    // Button Area
    protected const int _PB_FWD_X = 183;
    /// <summary>
    /// Button positions fall within the 240x294 module panel, e.g. forward x 183 plus width 55 ends
    /// at 238 and y 252 plus height 40 ends at 292.
    /// </summary>
    protected const int _PB_FWD_Y = 252;
    protected const int _PB_BACK_X = 2;
    protected const int _PB_BACK_Y = 252;
    // Button size
    protected const int _PB_FWD_WIDTH = 55;
    protected const int _PB_FWD_HEIGHT = 40;
    protected const int _PB_BACK_WIDTH = 55;
    protected const int _PB_BACK_HEIGHT = 40;

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Created in InitializeComponent at the origin with size 240x294, exposed through ModulePanel
    /// and repainted by RefreshModule.
    /// </summary>
    protected System.Windows.Forms.Panel modulePanel;
  }

}
