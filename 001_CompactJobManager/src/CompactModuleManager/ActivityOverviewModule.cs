/*
 * Displays an activity's sender, address, content and instruction on a timed screen. The screen is
 * built from designer controls and rehosted in a Xamarin.Forms grid. SetInformation passes each
 * value through the property setters to SetText, which hides empty fields and their "complete"
 * icons. Tapping an icon opens the full text through ShowConfirmText. Forward, back and anomaly
 * taps record an ExitReason before calling the base ExitModule, so the exit handler can read which
 * button ended the module. The clock labels are refreshed only through the explicit
 * ITimedModule.SetTime.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using XPFCore;

namespace CompactModuleManager
{
    public class ActivityOverviewModule : ModuleBase, ITimedModule
    {
        /// <summary>
        /// Holds the value of the last forward, back or anomaly tap; it stays at the enum default
        /// FWD until one happens.
        /// </summary>
        private ExitReasonEnum _exitReason;
        /// <summary>
        /// Motif de quittie du module
        /// </summary>
        public ExitReasonEnum ExitReason
        {
            get
            {
                return _exitReason;
            }
        }

        /// <summary>
        /// appel le handler qvec le motif de l'exit
        /// </summary>
        /// <param name="r"></param>
        private void ExitModule(ExitReasonEnum r)
        {
            // The reason must be stored before the base exit runs, because the exit handler reads
            // ExitReason synchronously; swapping these lines would report the previous reason.
            _exitReason = r;
            ExitModule();
        }

        private string _instruction = string.Empty;

        /// <summary>
        /// Module utilisateur ModuleActivity
        /// </summary>
        /// <param name="user">Module déclaré par/pour l'utilisateur</param>
        public ActivityOverviewModule(ModuleBase.IUser user)
            : base(user)
        {
            InitializeComponent();

            // Empty strings replace the designer placeholders ("Reference", "ADDRESS", "CONTENT"),
            // so every text box, both "complete" icons and the instruction icon start hidden.
            this.SetInformation(string.Empty, string.Empty, string.Empty, string.Empty);

            // The sender and the content have their "complete" picture beside them; the address takes the whole width.
            Xamarin.Forms.Grid details = new Xamarin.Forms.Grid();
            // Star widths 80 and 20 give the text 80% of the row and the icon 20%; on a
            // 240-unit-wide grid that is 192 and 48 units.
            details.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(80, Xamarin.Forms.GridUnitType.Star) });
            details.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(20, Xamarin.Forms.GridUnitType.Star) });
            details.Children.Add(this.tbActivityOverviewSender.TextView, 0, 0);
            details.Children.Add(this.pbActivityOverviewSenderComplete, 1, 0);
            // This overload takes left, right, top and bottom, so the address spans columns 0 to 2
            // (both columns) in row 1, between sender in row 0 and content in row 2.
            details.Children.Add(this.tbActivityOverviewAddress.TextView, 0, 2, 1, 2);
            details.Children.Add(this.tbActivityOverviewContent.TextView, 0, 2);
            details.Children.Add(this.pbActivityOverviewContentComplete, 1, 2);

            // The anomaly's icon follows pbAnomaly's visibility (AnomalyVisible).
            this.modulePanel.Content = XPFAndroidModules.ViewHelper.GetClassicView(
                XPFAndroidModules.ViewHelper.GetTimedView(details, this.lActivityOverviewTimer, this.lActivityOverviewTime), this.lActivityOverview,
                XPFAndroidModules.ViewHelper.MakeBackBtn(this.pbActivityOverviewBack),
                new CompactUtilities.ToolbarIcon(CompactUtilities.ToolbarIcons.Info, "tbiProblem", CompactStyles.Colors.ToolbarRedIcon, this.pbAnomaly),
                new CompactUtilities.ToolbarIcon(CompactUtilities.ToolbarIcons.Instruction, "tbiInstructions", CompactStyles.Colors.ToolbarGreyIcon, this.pbActivityOverviewInstruction), null,
                XPFAndroidModules.ViewHelper.MakeFwdBtn(this.pbActivityOverviewFwd));
        }

        public string TitleKey
        {
            // Write-only: it sets the title label's Name, not its displayed Text.
            set
            {
                this.lActivityOverview.Name = value;
            }
        }

        public bool AnomalyVisible
        {
            set
            {
                // Write-only, so the current anomaly state cannot be read back from the module.
                this.pbAnomaly.Visible = value;
            }
        }
        public string Sender
        {
            get
            {
                return tbActivityOverviewSender.Text;
            }
            set
            {
                // Also toggles the sender "complete" icon, so a null or empty sender hides both
                // the box and its icon.
                SetText(value, this.tbActivityOverviewSender, this.pbActivityOverviewSenderComplete);
            }

        }

        public string Address
        {
            get
            {
                return tbActivityOverviewAddress.Text;
            }
            set
            {
                // The address has no "complete" icon, so only the text box visibility changes.
                SetText(value, this.tbActivityOverviewAddress);
            }
        }

        public string Content
        {
            get
            {
                return tbActivityOverviewContent.Text;
            }
            set
            {
                SetText(value, this.tbActivityOverviewContent, this.pbActivityOverviewContentComplete);
            }
        }

        public string Instruction
        {
            get
            {
                return _instruction;
            }
            set
            {
                // Unlike the other fields, the instruction has no text box; it is kept in a field
                // and shown only when its icon is tapped.
                _instruction = value;
                this.pbActivityOverviewInstruction.Visible = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Positionne un text dans une textbox et affiche le picturebox d'accès a ce text.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="textbox"></param>
        /// <param name="pbComplete"></param>
        private void SetText(string value, TextBox textbox, PictureBox pbComplete)
        {
            // The icon's visibility follows the text box's, so an icon never opens an empty text.
            pbComplete.Visible = SetText(value, textbox);
        }

        /// <summary>
        /// Positionne un text dans une textbox
        /// </summary>
        /// <param name="value"></param>
        /// <param name="textbox"></param>
        /// <returns></returns>
        private bool SetText(string value, TextBox textbox)
        {
            textbox.Text = value;
            // Both null and "" count as empty, while whitespace such as " " stays visible.
            bool show = !String.IsNullOrEmpty(value);
            textbox.Visible = show;
            return show;
        }

        private void pbActivityOverviewFwd_Click(object sender, EventArgs e)
        {
            PlaySound(CompactUtilities.SoundManager.Sound.OK);
            // PlaySound runs before ExitModule, so the sound starts before the exit handler moves
            // on.
            this.ExitModule(ExitReasonEnum.FWD);
        }

        private void pbActivityOverviewBack_Click(object sender, EventArgs e)
        {
            PlaySound(CompactUtilities.SoundManager.Sound.OK);
            this.ExitModule(ExitReasonEnum.BACK);
        }

        private void pbAnomaly_Click(object sender, EventArgs e)
        {
            this.PlaySound(CompactUtilities.SoundManager.Sound.OK);
            this.ExitModule(ExitReasonEnum.ANOMALY);
        }

        private void pbActivityOverviewContentComplete_Click(object sender, EventArgs e)
        {
            // This passes the property value, which reads back the text box, so it shows the last
            // text set through Content or SetInformation.
            ShowConfirmText("JobDetails",this.Content,CompactUtilities.SoundManager.Sound.OK);
            this.PlaySound(CompactUtilities.SoundManager.Sound.OK);
        }

        private void pbActivityOverviewInstruction_Click(object sender, EventArgs e)
        {
            // The instruction comes from the stored field, because no text box holds it.
            ShowConfirmText("JobInstructions", this.Instruction, CompactUtilities.SoundManager.Sound.OK);
            this.PlaySound(CompactUtilities.SoundManager.Sound.OK);
        }

        private void pbActivityOverviewSenderComplete_Click(object sender, EventArgs e)
        {
            ShowConfirmText("ReferenceDetails", this.Sender, CompactUtilities.SoundManager.Sound.OK);
            this.PlaySound(CompactUtilities.SoundManager.Sound.OK);
        }

        /// <summary>
        /// Set all activity overwiew informations
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="address"></param>
        /// <param name="content"></param>
        /// <param name="instruction"></param>
        public void SetInformation(string sender, string address, string content, string instruction)
        {
            // All four values are always replaced, so passing null or "" for one hides that field
            // rather than keeping its previous value.
            this.Sender = sender;
            this.Address = address;
            this.Content = content;
            this.Instruction = instruction;
        }

        #region ITimedModule Members

        /// <summary>
        /// Explicit implementation: callers reach it only through an ITimedModule reference.
        /// Elapsed goes to the larger timer label and time to the clock label beside it.
        /// </summary>
        void ITimedModule.SetTime(string elapsed, string time)
        {
            lActivityOverviewTime.Text = time;
            lActivityOverviewTimer.Text = elapsed;
        }

        #endregion

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Décharge les ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Logging is wrapped in empty catches so a logger failure cannot prevent the
            // components and the base from being disposed.
            try
            {
                CompactLogManager.Logger.Debug("ActivityOverviewModule disposing.");
            }
            catch
            {
            }

            // components stays null unless something assigns it, so this dispose is skipped in
            // that case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            try
            {
                CompactLogManager.Logger.Debug("ActivityOverviewModule disposed.");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityOverviewModule));
            this.lActivityOverview = new System.Windows.Forms.Label();
            this.pbActivityOverviewFwd = new System.Windows.Forms.PictureBox();
            this.pbActivityOverviewBack = new System.Windows.Forms.PictureBox();
            this.pbAnomaly = new System.Windows.Forms.PictureBox();
            this.pbActivityOverviewContentComplete = new System.Windows.Forms.PictureBox();
            this.tbActivityOverviewContent = new System.Windows.Forms.TextBox();
            this.tbActivityOverviewSender = new System.Windows.Forms.TextBox();
            this.tbActivityOverviewAddress = new System.Windows.Forms.TextBox();
            this.lActivityOverviewTime = new System.Windows.Forms.Label();
            this.lActivityOverviewTimer = new System.Windows.Forms.Label();
            this.pbActivityOverviewSenderComplete = new System.Windows.Forms.PictureBox();
            this.pbActivityOverviewInstruction = new System.Windows.Forms.PictureBox();
            this.modulePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // modulePanel
            // 
            this.modulePanel.BackColor = System.Drawing.Color.LightPink;
            this.modulePanel.Controls.Add(this.pbAnomaly);
            this.modulePanel.Controls.Add(this.pbActivityOverviewBack);
            this.modulePanel.Controls.Add(this.pbActivityOverviewFwd);
            this.modulePanel.Controls.Add(this.lActivityOverview);
            this.modulePanel.Controls.Add(this.pbActivityOverviewContentComplete);
            this.modulePanel.Controls.Add(this.tbActivityOverviewSender);
            this.modulePanel.Controls.Add(this.tbActivityOverviewContent);
            this.modulePanel.Controls.Add(this.tbActivityOverviewAddress);
            this.modulePanel.Controls.Add(this.lActivityOverviewTime);
            this.modulePanel.Controls.Add(this.lActivityOverviewTimer);
            this.modulePanel.Controls.Add(this.pbActivityOverviewSenderComplete);
            this.modulePanel.Controls.Add(this.pbActivityOverviewInstruction);
            // 
            // lActivityOverview
            // 
            this.lActivityOverview.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Bold);
            this.lActivityOverview.Location = new System.Drawing.Point(2, 2);
            this.lActivityOverview.Name = "lActivityOverview";
            this.lActivityOverview.Size = new System.Drawing.Size(233, 26);
            this.lActivityOverview.Text = "Activity";
            // 
            // pbActivityOverviewFwd
            // 
            this.pbActivityOverviewFwd.Image = ((System.Drawing.Image)(resources.GetObject("pbActivityOverviewFwd.Image")));
            this.pbActivityOverviewFwd.Location = new System.Drawing.Point(183, 252);
            this.pbActivityOverviewFwd.Name = "pbActivityOverviewFwd";
            this.pbActivityOverviewFwd.Size = new System.Drawing.Size(55, 40);
            this.pbActivityOverviewFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbActivityOverviewFwd.Click += new System.EventHandler(this.pbActivityOverviewFwd_Click);
            // 
            // pbActivityOverviewBack
            // 
            this.pbActivityOverviewBack.Image = ((System.Drawing.Image)(resources.GetObject("pbActivityOverviewBack.Image")));
            this.pbActivityOverviewBack.Location = new System.Drawing.Point(2, 252);
            this.pbActivityOverviewBack.Name = "pbActivityOverviewBack";
            this.pbActivityOverviewBack.Size = new System.Drawing.Size(55, 40);
            this.pbActivityOverviewBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbActivityOverviewBack.Click += new System.EventHandler(this.pbActivityOverviewBack_Click);
            // 
            // pbAnomaly
            // 
            this.pbAnomaly.Image = ((System.Drawing.Image)(resources.GetObject("pbAnomaly.Image")));
            this.pbAnomaly.Location = new System.Drawing.Point(60, 252);
            this.pbAnomaly.Name = "pbAnomaly";
            this.pbAnomaly.Size = new System.Drawing.Size(34, 40);
            this.pbAnomaly.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbAnomaly.Click += new System.EventHandler(this.pbAnomaly_Click);
            // 
            // pbActivityOverviewContentComplete
            // 
            this.pbActivityOverviewContentComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbActivityOverviewContentComplete.Image")));
            this.pbActivityOverviewContentComplete.Location = new System.Drawing.Point(203, 200);
            this.pbActivityOverviewContentComplete.Name = "pbActivityOverviewContentComplete";
            this.pbActivityOverviewContentComplete.Size = new System.Drawing.Size(35, 26);
            this.pbActivityOverviewContentComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbActivityOverviewContentComplete.Click += new System.EventHandler(this.pbActivityOverviewContentComplete_Click);
            // 
            // tbActivityOverviewContent
            // 
            this.tbActivityOverviewContent.BackColor = System.Drawing.Color.LightSalmon;
            this.tbActivityOverviewContent.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.tbActivityOverviewContent.Location = new System.Drawing.Point(1, 173);
            this.tbActivityOverviewContent.Multiline = true;
            this.tbActivityOverviewContent.Name = "tbActivityOverviewContent";
            this.tbActivityOverviewContent.ReadOnly = true;
            this.tbActivityOverviewContent.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbActivityOverviewContent.Size = new System.Drawing.Size(198, 76);
            this.tbActivityOverviewContent.TabIndex = 83;
            this.tbActivityOverviewContent.Tag = "";
            this.tbActivityOverviewContent.Text = "CONTENT";
            // 
            // tbActivityOverviewSender
            // 
            this.tbActivityOverviewSender.BackColor = System.Drawing.Color.LightSalmon;
            this.tbActivityOverviewSender.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.tbActivityOverviewSender.Location = new System.Drawing.Point(2, 55);
            this.tbActivityOverviewSender.Multiline = true;
            this.tbActivityOverviewSender.Name = "tbActivityOverviewSender";
            this.tbActivityOverviewSender.ReadOnly = true;
            this.tbActivityOverviewSender.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbActivityOverviewSender.Size = new System.Drawing.Size(197, 35);
            this.tbActivityOverviewSender.TabIndex = 93;
            this.tbActivityOverviewSender.Tag = "";
            this.tbActivityOverviewSender.Text = "Reference";
            // 
            // tbActivityOverviewAddress
            // 
            this.tbActivityOverviewAddress.BackColor = System.Drawing.Color.LightSalmon;
            this.tbActivityOverviewAddress.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.tbActivityOverviewAddress.Location = new System.Drawing.Point(2, 94);
            this.tbActivityOverviewAddress.Multiline = true;
            this.tbActivityOverviewAddress.Name = "tbActivityOverviewAddress";
            this.tbActivityOverviewAddress.ReadOnly = true;
            this.tbActivityOverviewAddress.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbActivityOverviewAddress.Size = new System.Drawing.Size(236, 76);
            this.tbActivityOverviewAddress.TabIndex = 74;
            this.tbActivityOverviewAddress.Text = "ADDRESS";
            // 
            // lActivityOverviewTime
            // 
            this.lActivityOverviewTime.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Bold);
            this.lActivityOverviewTime.Location = new System.Drawing.Point(125, 30);
            this.lActivityOverviewTime.Name = "lActivityOverviewTime";
            this.lActivityOverviewTime.Size = new System.Drawing.Size(62, 26);
            this.lActivityOverviewTime.Text = "10:06";
            // 
            // lActivityOverviewTimer
            // 
            this.lActivityOverviewTimer.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lActivityOverviewTimer.Location = new System.Drawing.Point(2, 27);
            this.lActivityOverviewTimer.Name = "lActivityOverviewTimer";
            this.lActivityOverviewTimer.Size = new System.Drawing.Size(124, 22);
            this.lActivityOverviewTimer.Text = "00:00:00";
            // 
            // pbActivityOverviewSenderComplete
            // 
            this.pbActivityOverviewSenderComplete.Image = ((System.Drawing.Image)(resources.GetObject("pbActivityOverviewSenderComplete.Image")));
            this.pbActivityOverviewSenderComplete.Location = new System.Drawing.Point(203, 55);
            this.pbActivityOverviewSenderComplete.Name = "pbActivityOverviewSenderComplete";
            this.pbActivityOverviewSenderComplete.Size = new System.Drawing.Size(35, 26);
            this.pbActivityOverviewSenderComplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbActivityOverviewSenderComplete.Click += new System.EventHandler(this.pbActivityOverviewSenderComplete_Click);
            // 
            // pbActivityOverviewInstruction
            // 
            this.pbActivityOverviewInstruction.Image = ((System.Drawing.Image)(resources.GetObject("pbActivityOverviewInstruction.Image")));
            this.pbActivityOverviewInstruction.Location = new System.Drawing.Point(132, 252);
            this.pbActivityOverviewInstruction.Name = "pbActivityOverviewInstruction";
            this.pbActivityOverviewInstruction.Size = new System.Drawing.Size(45, 40);
            this.pbActivityOverviewInstruction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbActivityOverviewInstruction.Click += new System.EventHandler(this.pbActivityOverviewInstruction_Click);
            // 
            // ActivityOverviewModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ActivityOverviewModule";
            this.modulePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer-created controls; after construction the constructor has rehosted their views
        /// in the Xamarin.Forms layout, so their Location values are not what places them.
        /// </summary>
        private System.Windows.Forms.Label lActivityOverview;
        private System.Windows.Forms.PictureBox pbActivityOverviewFwd;
        private System.Windows.Forms.PictureBox pbActivityOverviewBack;
        private System.Windows.Forms.PictureBox pbAnomaly;
        private System.Windows.Forms.PictureBox pbActivityOverviewContentComplete;
        private System.Windows.Forms.TextBox tbActivityOverviewContent;
        private System.Windows.Forms.TextBox tbActivityOverviewSender;
        private System.Windows.Forms.TextBox tbActivityOverviewAddress;
        private System.Windows.Forms.Label lActivityOverviewTime;
        private System.Windows.Forms.Label lActivityOverviewTimer;
        private System.Windows.Forms.PictureBox pbActivityOverviewSenderComplete;
        private System.Windows.Forms.PictureBox pbActivityOverviewInstruction;

        #endregion

        /// <summary>
        /// Each value is set by exactly one click handler: Fwd, Back or the anomaly icon.
        /// </summary>
        public enum ExitReasonEnum
        {
            FWD,
            BACK,
            ANOMALY
        }
    }
}
