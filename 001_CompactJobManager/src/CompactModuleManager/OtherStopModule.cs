/*
 * A stop screen used for the OTHER stop type, where the user types free text. Setup fixes the
 * type, and CheckReason accepts or rejects the entry.
 */
using System.Drawing;
using System.Windows.Forms;
using CompactFormManager;
using CompactLogManager;
using CompactUtilities;

namespace CompactModuleManager {
  public class OtherStopModule : NavigableAndStoppableStopModule {
    // Designer ====================================================================
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Key handed to ShowConfirmMsg when no text has been entered.
    /// </summary>
    private string _keyEnterReason = "EnterReason";

    public OtherStopModule(IUser user)
      : base(user) {
      InitializeComponent();
    }

    internal void Setup(bool showGps) {
      base.Setup(StopModule.StopType.OTHER, true, showGps);
    }

    /// <summary>
    /// Accepts any non-empty text, whitespace included, and returns true. Empty text shows the
    /// message for _keyEnterReason and returns false.
    /// </summary>
    public bool CheckReason() {
      bool success = false;
      if (TbStopText != string.Empty) {
        PlaySound(SoundManager.Sound.OK);
        success = true;
      }
      else {
        ShowConfirmMsg(_keyEnterReason, SoundManager.Sound.ERROR);
        PlaySound(SoundManager.Sound.OK);
      }
      return success;
    }

    /// <summary>
    /// Mandatory to override the method, otherwise the designer steal the code of the Dispose().
    /// </summary>
    protected override void Dispose(bool disposing) {
      try {
        Logger.Debug("CheckListStopModule disposing.");
      }
      catch { }
      // Designer components are released only on explicit disposal, before the base class cleans
      // up. The logging calls are wrapped so a logger failure cannot interrupt disposal.
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
      try {
        Logger.Debug("CheckListStopModule disposed.");
      }
      catch { }
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckListStopModule));
      modulePanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // OtherStopModule
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Name = "OtherStopModule";
      modulePanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
