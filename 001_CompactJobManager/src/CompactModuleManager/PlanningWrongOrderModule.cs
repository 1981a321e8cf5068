/*
 * A list screen for choosing one entry from the "PLANNING_WRONG_ORDER" group, with an optional
 * typed description. GetMobileList loads the entries into _planningWrongOrderList, and FillListBox
 * then draws them, so the load must come first or the list box stays empty. Tapping a valid row
 * stores that element, enables the description box if the element needs one, and exits with
 * CUSTOM_WRONG_ORDER_CLICK. The back and forward pictures exit with BACK or FWD. The caller then
 * reads ExitReason, SelectedPlanningWrongOrderElt and PlanningWrongOrderDescription.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CompactFormManager;
using CompactListManager;
using CompactLogManager;
using CompactTaskManager;
using CompactUtilities;
using JobLibFramework;
using NLog;
using OpenNETCF.Windows.Forms;

namespace CompactModuleManager
{
    public class PlanningWrongOrderModule : ModuleBase, IMobileListModule, IFillListBoxModule
    {
        #region Constants
        /// <summary>
        /// Group key passed to the base GetMobileList to fetch the entries shown here.
        /// </summary>
        private const string _planningWrongOrderGroup = "PLANNING_WRONG_ORDER";
        #endregion

        #region Variables

        #region Other variables
        /// <summary>
        /// Stays FWD until an exit handler overwrites it.
        /// </summary>
        private ExitReasonEnum _exitReason = ExitReasonEnum.FWD;
        /// <summary>
        /// Starts empty and is replaced by GetMobileList; the click handler indexes it by list box
        /// position, so it must be the same list FillListBox drew.
        /// </summary>
        private MobileList _planningWrongOrderList = new MobileList();
        /// <summary>
        /// An empty element, not null, stands for "nothing selected", so
        /// SelectedPlanningWrongOrderElt never returns null.
        /// </summary>
        private MobileListElement _selectedPlanningWrongOrderElt = new MobileListElement();
        #endregion

        #region Designer variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lPlanningWrongOrder;
        private System.Windows.Forms.VScrollBar vsPlanningWrongOrder;
        private OpenNETCF.Windows.Forms.ListBox2Derived lbPlanningWrongOrder;
        private System.Windows.Forms.Button bPlanningWrongOrderDescriptionKeyboard;
        private System.Windows.Forms.TextBox tbPlanningWrongOrderDescription;
        private System.Windows.Forms.PictureBox pbPlanningWrongOrderFwd;
        private System.Windows.Forms.PictureBox pbPlanningWrongOrderBack;
        #endregion
        #endregion

        #region Properties
        public ExitReasonEnum ExitReason
        {
            get
            {
                return _exitReason;
            }
        }
        #endregion

        #region Methods

        #region Exit methods
        /// <summary>
        /// The reason is stored before the base exit runs, so whoever handles the exit already sees
        /// the new ExitReason.
        /// </summary>
        private void ExitModule(ExitReasonEnum r)
        {
            _exitReason = r;

            ExitModule();
        }
        #endregion

        public enum ExitReasonEnum
        {
            BACK,
            FWD,
            CUSTOM_WRONG_ORDER_CLICK
        }
        #endregion

        #region Constructor
        public PlanningWrongOrderModule(IUser user)
            : base(user)
        {
            InitializeComponent();

            Configure();
        }
        #endregion

        #region Misc methods
        private void Configure()
        {
            // The extra new Label and the two nulls fill view slots for which this screen has no
            // control of its own.
            modulePanel.Content = XPFAndroidModules.ViewHelper.GetListView(lbPlanningWrongOrder, lPlanningWrongOrder, new System.Windows.Forms.Label(), null, null,
                bPlanningWrongOrderDescriptionKeyboard, tbPlanningWrongOrderDescription, pbPlanningWrongOrderBack, pbPlanningWrongOrderFwd);
        }
        #endregion

        #region Button
        public Button BPlanningWrongOrderDescriptionKeyboard
        {
            get
            {
                return bPlanningWrongOrderDescriptionKeyboard;
            }
        }
        #endregion

        #region Other properties
        public string PlanningWrongOrderDescription
        {
            get
            {
                return this.tbPlanningWrongOrderDescription.Text;
            }
        }

        public MobileListElement SelectedPlanningWrongOrderElt
        {
            get
            {
                return _selectedPlanningWrongOrderElt;
            }
        }
        #endregion

        #region Event handlers
        private void pbPlanningWrongOrderBack_Click(object sender, EventArgs e)
        {
            ExitModule(ExitReasonEnum.BACK);
        }

        private void pbPlanningWrongOrderFwd_Click(object sender, EventArgs e)
        {
            ExitModule(ExitReasonEnum.FWD);
        }

        private void lbPlanningWrongOrder_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the tap landed on no row; both bounds are checked before
            // indexing the list.
            if (lbPlanningWrongOrder.SelectedIndex > -1 && lbPlanningWrongOrder.SelectedIndex < lbPlanningWrongOrder.Items.Count)
            {
                PlaySound(SoundManager.Sound.OK);

                // Relies on the list box rows being in the same order as _planningWrongOrderList.
                _selectedPlanningWrongOrderElt = _planningWrongOrderList[lbPlanningWrongOrder.SelectedIndex];

                // The description only becomes editable for elements with NeedDescription, and is
                // cleared so text from an earlier choice is not kept; InitModule leaves both alone
                // when isBack is true, so this state survives a return to this screen.
                tbPlanningWrongOrderDescription.Enabled = _selectedPlanningWrongOrderElt.NeedDescription;
                tbPlanningWrongOrderDescription.Text = String.Empty;

                ExitModule(ExitReasonEnum.CUSTOM_WRONG_ORDER_CLICK);
            }
            else
            {
                // An invalid tap clears both the stored selection and the list highlight.
                _selectedPlanningWrongOrderElt = new MobileListElement();

                lbPlanningWrongOrder.SelectedIndex = -1;
            }
        }

        private void vsPlanningWrongOrder_ValueChanged(object sender, EventArgs e)
        {
            // The scrollbar value is used directly as the list's top row index.
            ListBoxHelper.SetTopIndex(lbPlanningWrongOrder, vsPlanningWrongOrder.Value);
        }

        private void lbPlanningWrongOrder_DrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            ListBoxHelper.StandardDrawItem(lbPlanningWrongOrder, e);
        }

        private void bPlanningWrongOrderDescriptionKeyboard_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.OK);

            ControlHelper.ShowKeyboard(tbPlanningWrongOrderDescription, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, Translate("titlePlanningWrongOrder"));
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// On a forward entry the screen is reset: description disabled and empty, scrollbar at 0,
        /// no selection. On a back entry (isBack true) everything is left as the user last saw it.
        /// </summary>
        protected override void InitModule(bool isBack)
        {
            SetTitle("PlanningWrongOrder");

            if (!isBack)
            {
                this.tbPlanningWrongOrderDescription.Enabled = false;

                this.tbPlanningWrongOrderDescription.Text = String.Empty;

                ListBoxHelper.ScrollbarManagement(lbPlanningWrongOrder, vsPlanningWrongOrder, 0);

                _selectedPlanningWrongOrderElt = new MobileListElement();

                lbPlanningWrongOrder.SelectedIndex = -1;
            }
        }
        #endregion

        #region IMobileListModule implementation
        public void GetMobileList()
        {
            _planningWrongOrderList = GetMobileList(_planningWrongOrderGroup);
        }
        #endregion

        #region IFillListBoxModule implementation
        public void SetDrawMode()
        {
            lbPlanningWrongOrder.DrawMode = OpenNETCF.Windows.Forms.DrawMode.OwnerDrawFixed;
        }

        /// <summary>
        /// Fills from whatever _planningWrongOrderList holds at this moment, then raises
        /// OnListBoxFilled once the items are in place.
        /// </summary>
        public void FillListBox()
        {
            ListBoxHelper.StandardFillListBox(Translate, lbPlanningWrongOrder, vsPlanningWrongOrder, _planningWrongOrderList);

            OnListBoxFilled();
        }
        #endregion

        #region Other methods
        /// <summary>
        /// Lets the caller drop the current choice without re-running InitModule.
        /// </summary>
        public void ResetSelectedPlanningWrongOrderElt()
        {
            _selectedPlanningWrongOrderElt = new MobileListElement();
        }
        #endregion

        /// <summary>
        /// Each log call sits in its own empty catch, so a logging failure cannot stop the
        /// components or the base class from being disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                CompactLogManager.Logger.Debug("PlanningWrongOrderModule disposing.");
            }
            catch { }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);

            try
            {
                CompactLogManager.Logger.Debug("PlanningWrongOrderModule disposed.");
            }
            catch { }
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanningWrongOrderModule));
            this.lPlanningWrongOrder = new System.Windows.Forms.Label();
            this.vsPlanningWrongOrder = new System.Windows.Forms.VScrollBar();
            this.lbPlanningWrongOrder = new OpenNETCF.Windows.Forms.ListBox2Derived(InvokableUser);
            this.bPlanningWrongOrderDescriptionKeyboard = new System.Windows.Forms.Button();
            this.tbPlanningWrongOrderDescription = new System.Windows.Forms.TextBox();
            this.pbPlanningWrongOrderFwd = new System.Windows.Forms.PictureBox();
            this.pbPlanningWrongOrderBack = new System.Windows.Forms.PictureBox();
            this.modulePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // modulePanel
            // 
            this.modulePanel.BackColor = System.Drawing.Color.Silver;
            this.modulePanel.Controls.Add(this.lPlanningWrongOrder);
            this.modulePanel.Controls.Add(this.vsPlanningWrongOrder);
            this.modulePanel.Controls.Add(this.lbPlanningWrongOrder);
            this.modulePanel.Controls.Add(this.bPlanningWrongOrderDescriptionKeyboard);
            this.modulePanel.Controls.Add(this.tbPlanningWrongOrderDescription);
            this.modulePanel.Controls.Add(this.pbPlanningWrongOrderFwd);
            this.modulePanel.Controls.Add(this.pbPlanningWrongOrderBack);
            this.modulePanel.Location = new System.Drawing.Point(1200, 0);
            this.modulePanel.Name = "modulePanel";
            this.modulePanel.Size = new System.Drawing.Size(241, 294);
            // 
            // lPlanningWrongOrder
            // 
            this.lPlanningWrongOrder.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lPlanningWrongOrder.Location = new System.Drawing.Point(11, 9);
            this.lPlanningWrongOrder.Name = "lPlanningWrongOrder";
            this.lPlanningWrongOrder.Size = new System.Drawing.Size(217, 20);
            this.lPlanningWrongOrder.Text = "Reason: ";
            // 
            // vsPlanningWrongOrder
            // 
            this.vsPlanningWrongOrder.Location = new System.Drawing.Point(206, 38);
            this.vsPlanningWrongOrder.Maximum = 91;
            this.vsPlanningWrongOrder.Name = "vsPlanningWrongOrder";
            this.vsPlanningWrongOrder.Size = new System.Drawing.Size(32, 140);
            this.vsPlanningWrongOrder.TabIndex = 22;
            this.vsPlanningWrongOrder.ValueChanged += new System.EventHandler(this.vsPlanningWrongOrder_ValueChanged);
            // 
            // lbPlanningWrongOrder
            // 
            this.lbPlanningWrongOrder.BackColor = System.Drawing.Color.White;
            this.lbPlanningWrongOrder.BackgroundImage = null;
            this.lbPlanningWrongOrder.EvenItemColor = System.Drawing.Color.Empty;
            this.lbPlanningWrongOrder.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lbPlanningWrongOrder.ItemHeight = 35;
            this.lbPlanningWrongOrder.LineColor = System.Drawing.SystemColors.ControlText;
            this.lbPlanningWrongOrder.Location = new System.Drawing.Point(2, 38);
            this.lbPlanningWrongOrder.Name = "lbPlanningWrongOrder";
            this.lbPlanningWrongOrder.SelectedIndex = -1;
            this.lbPlanningWrongOrder.ShowLines = true;
            this.lbPlanningWrongOrder.ShowScrollbar = true;
            this.lbPlanningWrongOrder.Size = new System.Drawing.Size(236, 140);
            this.lbPlanningWrongOrder.TabIndex = 23;
            this.lbPlanningWrongOrder.Text = "listBoxEx1";
            this.lbPlanningWrongOrder.TopIndex = 0;
            this.lbPlanningWrongOrder.WrapText = false;
            this.lbPlanningWrongOrder.Click += new System.EventHandler(this.lbPlanningWrongOrder_Click);
            this.lbPlanningWrongOrder.DrawItem += new OpenNETCF.Windows.Forms.DrawItemEventHandler(this.lbPlanningWrongOrder_DrawItem);
            // 
            // bPlanningWrongOrderDescriptionKeyboard
            // 
            this.bPlanningWrongOrderDescriptionKeyboard.Location = new System.Drawing.Point(203, 181);
            this.bPlanningWrongOrderDescriptionKeyboard.Name = "btnPlanningWrongOrderKeyboard";
            this.bPlanningWrongOrderDescriptionKeyboard.Size = new System.Drawing.Size(35, 26);
            this.bPlanningWrongOrderDescriptionKeyboard.TabIndex = 46;
            this.bPlanningWrongOrderDescriptionKeyboard.Text = "...";
            this.bPlanningWrongOrderDescriptionKeyboard.Click += new System.EventHandler(this.bPlanningWrongOrderDescriptionKeyboard_Click);
            // 
            // tbPlanningWrongOrderDescription
            // 
            this.tbPlanningWrongOrderDescription.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.tbPlanningWrongOrderDescription.Location = new System.Drawing.Point(2, 181);
            this.tbPlanningWrongOrderDescription.Multiline = true;
            this.tbPlanningWrongOrderDescription.Name = "tbPlanningWrongOrderDescription";
            this.tbPlanningWrongOrderDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbPlanningWrongOrderDescription.Size = new System.Drawing.Size(200, 70);
            this.tbPlanningWrongOrderDescription.TabIndex = 32;
            // 
            // pbPlanningWrongOrderFwd
            // 
            this.pbPlanningWrongOrderFwd.Image = ((System.Drawing.Image)(resources.GetObject("pbFwd.Image")));
            this.pbPlanningWrongOrderFwd.Location = new System.Drawing.Point(183, 252);
            this.pbPlanningWrongOrderFwd.Name = "pbPlanningWrongOrderFwd";
            this.pbPlanningWrongOrderFwd.Size = new System.Drawing.Size(55, 40);
            this.pbPlanningWrongOrderFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbPlanningWrongOrderFwd.Click += new System.EventHandler(this.pbPlanningWrongOrderFwd_Click);
            // 
            // pbPlanningWrongOrderBack
            // 
            this.pbPlanningWrongOrderBack.Image = ((System.Drawing.Image)(resources.GetObject("pbBack.Image")));
            this.pbPlanningWrongOrderBack.Location = new System.Drawing.Point(2, 252);
            this.pbPlanningWrongOrderBack.Name = "pbPlanningWrongOrderBack";
            this.pbPlanningWrongOrderBack.Size = new System.Drawing.Size(55, 40);
            this.pbPlanningWrongOrderBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbPlanningWrongOrderBack.Click += new System.EventHandler(this.pbPlanningWrongOrderBack_Click);
            // 
            // PlanningWrongOrderModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "PlanningWrongOrderModule";
            this.modulePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
