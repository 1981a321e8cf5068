/*
 * Shows the anomalies of a named mobile list group and lets the user pick one and, when that
 * anomaly needs it, type a description with the on-screen keyboard. GetMobileList loads the
 * elements into _anomalyList, and FillListBox then puts them in the list box, which is owner-drawn
 * once SetDrawMode has run. InitModule translates the title on every show and, on a fresh entry
 * with ResetOnInit true, clears the choice and the text. The back and forward arrows both go
 * through ExitModule(reason), which records the reason before the base class ends the module.
 */
using System;
using CompactListManager;
using CompactUtilities;
using XPFAndroidModules;

namespace CompactModuleManager
{
    /// <summary>
    /// Screen for choosing an anomaly from a mobile list group, with a description when the
    /// anomaly asks for one. The host reads ExitReason, SelectedAnomaly and AnomalyDescription
    /// after the module exits.
    /// </summary>
    public class AnomalyModule : ModuleBase, IMobileListModule, IFillListBoxModule
    {
        public enum ExitReasonEnum
        {
            EXIT_PHASE,
            OK
        }

        #region Variables
        /// <summary>
        /// Set only by ExitModule(r), so it keeps the way the module was last left and reads OK
        /// before the first exit.
        /// </summary>
        private ExitReasonEnum _exitReason = ExitReasonEnum.OK;
        private readonly string _mobileListGroupName;
        /// <summary>
        /// Starts empty, so FillListBox shows no rows until GetMobileList has replaced it.
        /// </summary>
        private MobileList _anomalyList = new MobileList();
        /// <summary>
        /// Null while no anomaly is chosen.
        /// </summary>
        private MobileListElement _selectedAnomaly = null;
        private bool _resetOnInit = true;

        private System.Windows.Forms.Label lAnomaly;
        private System.Windows.Forms.Label lAnomalyDescription;
        private OpenNETCF.Windows.Forms.ListBox2Derived lbAnomaly;
        private System.Windows.Forms.Button bAnomalyDescriptionKeyboard;
        private System.Windows.Forms.TextBox tbAnomalyDescription;
        private System.Windows.Forms.PictureBox pbAnomalyBack;
        private System.Windows.Forms.PictureBox pbAnomalyFwd;
        #endregion

        #region Constructor
        /// <summary>
        /// The group name is only stored here and is read later by GetMobileList.
        /// </summary>
        public AnomalyModule(IUser user, string mobileListGroupName)
            : base(user)
        {
            _mobileListGroupName = mobileListGroupName;

            InitializeComponent();

            // The controls must exist before the view helper lays them out, so InitializeComponent
            // has to run first.
            modulePanel.Content = ViewHelper.GetListView(lbAnomaly, lAnomaly, lAnomalyDescription, null, null,
                bAnomalyDescriptionKeyboard, tbAnomalyDescription, pbAnomalyBack, pbAnomalyFwd);
        }
        #endregion

        #region Properties
        public ExitReasonEnum ExitReason
        {
            get { return _exitReason; }
        }

        public MobileListElement SelectedAnomaly
        {
            get { return _selectedAnomaly; }
        }

        public string AnomalyDescription
        {
            // Read straight from the text box, so it is empty after a new choice or a reset and is
            // returned even when the chosen anomaly needs no description.
            get { return tbAnomalyDescription.Text; }
        }

        /// <summary>
        /// Translation key of the title above the list: the title label is named after it.
        /// </summary>
        public string KeyTitle
        {
            get { return lAnomaly.Name; }
            // Renaming the label changes the key that InitModule translates into the label text at
            // the next show.
            set { lAnomaly.Name = value; }
        }

        /// <summary>
        /// When false, the chosen anomaly and its description stay when the screen is shown again.
        /// </summary>
        public bool ResetOnInit
        {
            get { return _resetOnInit; }
            set { _resetOnInit = value; }
        }
        #endregion

        #region Exit methods
        /// <summary>
        /// The reason is stored before ExitModule() runs, so the host reads the new value.
        /// </summary>
        private void ExitModule(ExitReasonEnum r)
        {
            _exitReason = r;

            ExitModule();
        }
        #endregion

        #region Event handlers
        private void pbAnomalyBack_Click(object sender, EventArgs e)
        {
            ExitModule(ExitReasonEnum.EXIT_PHASE);
        }

        private void pbAnomalyFwd_Click(object sender, EventArgs e)
        {
            ExitModule(ExitReasonEnum.OK);
        }

        private void lbAnomaly_Click(object sender, EventArgs e)
        {
            // The element is taken from _anomalyList at the list box index: both are filled in
            // the same order.
            if (lbAnomaly.SelectedIndex > -1 && lbAnomaly.SelectedIndex < lbAnomaly.Items.Count)
            {
                PlaySound(SoundManager.Sound.OK);

                _selectedAnomaly = _anomalyList[lbAnomaly.SelectedIndex];

                // A description can be typed only for an anomaly that needs one, and text typed
                // for an earlier choice is dropped.
                tbAnomalyDescription.Enabled = _selectedAnomaly.NeedDescription;
                tbAnomalyDescription.Text = String.Empty;
            }
            else
            {
                // A click that hits no valid row clears both the choice and the highlight, so
                // SelectedAnomaly reads null.
                _selectedAnomaly = null;

                lbAnomaly.SelectedIndex = -1;
            }
        }

        private void lbAnomaly_DrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            ListBoxHelper.StandardDrawItem(lbAnomaly, e);
        }

        private void bAnomalyDescriptionKeyboard_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.OK);

            // The keyboard page gets the same translated title as the list.
            ControlHelper.ShowKeyboard(tbAnomalyDescription, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, TranslateIfPossible(KeyTitle));
        }
        #endregion

        #region Overridden methods
        protected override void InitModule(bool isBack)
        {
            // Translated on every show, back or not, so a KeyTitle changed between shows takes
            // effect.
            lAnomaly.Text = TranslateIfPossible(KeyTitle);

            // Coming back, or ResetOnInit being false, keeps the earlier choice and text;
            // otherwise the screen returns to its starting state: box disabled and empty, nothing
            // selected.
            if (!isBack && _resetOnInit)
            {
                tbAnomalyDescription.Enabled = false;
                tbAnomalyDescription.Text = String.Empty;

                _selectedAnomaly = null;

                lbAnomaly.SelectedIndex = -1;
            }
        }
        #endregion

        #region IMobileListModule implementation
        public void GetMobileList()
        {
            // Replaces the whole list; FillListBox has to follow so that list box indexes match
            // _anomalyList again.
            _anomalyList = GetMobileList(_mobileListGroupName);
        }
        #endregion

        #region IFillListBoxModule implementation
        public void SetDrawMode()
        {
            // Owner-drawn rows are painted by lbAnomaly_DrawItem.
            lbAnomaly.DrawMode = OpenNETCF.Windows.Forms.DrawMode.OwnerDrawFixed;
        }

        public void FillListBox()
        {
            ListBoxHelper.StandardFillListBox(Translate, lbAnomaly, null, _anomalyList);

            OnListBoxFilled();
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// The description box starts disabled, so nothing can be typed until an anomaly that needs
        /// a description is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.lAnomaly = new System.Windows.Forms.Label();
            this.lAnomalyDescription = new System.Windows.Forms.Label();
            this.lbAnomaly = new OpenNETCF.Windows.Forms.ListBox2Derived(InvokableUser);
            this.bAnomalyDescriptionKeyboard = new System.Windows.Forms.Button();
            this.tbAnomalyDescription = new System.Windows.Forms.TextBox();
            this.pbAnomalyBack = new System.Windows.Forms.PictureBox();
            this.pbAnomalyFwd = new System.Windows.Forms.PictureBox();
            this.modulePanel.Controls.Add(this.lAnomaly);
            this.modulePanel.Controls.Add(this.lAnomalyDescription);
            this.modulePanel.Controls.Add(this.lbAnomaly);
            this.modulePanel.Controls.Add(this.bAnomalyDescriptionKeyboard);
            this.modulePanel.Controls.Add(this.tbAnomalyDescription);
            this.modulePanel.Controls.Add(this.pbAnomalyBack);
            this.modulePanel.Controls.Add(this.pbAnomalyFwd);
            // 
            // lAnomaly
            // 
            this.lAnomaly.Name = "lAnomaly";
            this.lAnomaly.Text = "Anomaly";
            // 
            // lAnomalyDescription
            // 
            this.lAnomalyDescription.Name = "lAnomalyDescription";
            this.lAnomalyDescription.Text = "Description";
            // 
            // lbAnomaly
            // 
            this.lbAnomaly.Name = "lbAnomaly";
            this.lbAnomaly.SelectedIndex = -1;
            this.lbAnomaly.Click += new System.EventHandler(this.lbAnomaly_Click);
            this.lbAnomaly.DrawItem += new OpenNETCF.Windows.Forms.DrawItemEventHandler(this.lbAnomaly_DrawItem);
            // 
            // bAnomalyDescriptionKeyboard
            // 
            this.bAnomalyDescriptionKeyboard.Name = "bAnomalyDescriptionKeyboard";
            this.bAnomalyDescriptionKeyboard.Text = "...";
            this.bAnomalyDescriptionKeyboard.Click += new System.EventHandler(this.bAnomalyDescriptionKeyboard_Click);
            // 
            // tbAnomalyDescription
            // 
            this.tbAnomalyDescription.Name = "tbAnomalyDescription";
            this.tbAnomalyDescription.Enabled = false;
            // 
            // pbAnomalyBack
            // 
            this.pbAnomalyBack.Name = "pbAnomalyBack";
            this.pbAnomalyBack.Click += new System.EventHandler(this.pbAnomalyBack_Click);
            // 
            // pbAnomalyFwd
            // 
            this.pbAnomalyFwd.Name = "pbAnomalyFwd";
            this.pbAnomalyFwd.Click += new System.EventHandler(this.pbAnomalyFwd_Click);
            // 
            // AnomalyModule
            // 
            this.Name = "AnomalyModule";
        }
        #endregion
    }
}
