using System;
using System.Windows.Forms;
using Xamarin.Forms;
using CompactUtilities;
using CompactStyles;
using CompactLogManager;
using CompactFormManager;

namespace CompactModuleManager
{
    /// <summary>
    /// Screen where the driver keys in or scans the vehicle's kilometre reading; the host reads
    /// ExitReason after the module exits to decide where to go next.
    /// </summary>
    public class VehicleKmModule : ModuleBase, IScannableModule
    {
        public enum ExitReasonEnum
        {
            BACK,
            FWD
        }

        /// <summary>
        /// Defaults to FWD, so any exit path that does not pass a reason is treated as moving
        /// forward.
        /// </summary>
        private ExitReasonEnum _exitReason = ExitReasonEnum.FWD;
        public ExitReasonEnum ExitReason { get { return _exitReason; } }
        /// <summary>
        /// The reason must be stored before the base exit runs, because the host reads ExitReason
        /// from inside that exit.
        /// </summary>
        void ExitModule(ExitReasonEnum r)
        {
            _exitReason = r;
            ExitModule();
        }

        public VehicleKmModule(IUser user)
            : base(user)
        {
            InitializeComponent();

            // A single star row and column, so the field panel takes all the space left above the
            // bottom toolbar.
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            // The three nulls leave the middle toolbar slots empty; only back and forward are
            // offered.
            this.modulePanel.Content = Toolbar.GetToolbarGrid(
                grid,
                Toolbar.GetBottomToolbar(
                    new ToolbarIcon(ToolbarIcons.Back, "tbiBack", Colors.ToolbarGreyIcon, pbVehicleKmBack),
                    null, null, null,
                    new ToolbarIcon(ToolbarIcons.Forward, "tbiNext", Colors.ToolbarGreenIcon, pbVehicleKmFwd))
                );
            ((Grid)this.modulePanel.Content).Children.Add(
                new StackLayout
                {
                    Children =
                    {
                        Utility.InitFieldPanel(lVehicleKm, bVehicleKmKeyb, tbVehicleKm),
                    }
                },
                0,
                0
                );
            // Runs after InitializeComponent so the text box exists before focus handlers are
            // attached.
            Configure();
        }
        void Configure()
        {
            ManageFocusing(tbVehicleKm);
        }

        public TextBox TbVehicleKm { get { return tbVehicleKm; } }

        private void pbVehicleKmBack_Click(object sender, EventArgs e)
        {
            ExitModule(ExitReasonEnum.BACK);
        }

        private void pbVehicleKmFwd_Click(object sender, EventArgs e)
        {
            ExitModule(ExitReasonEnum.FWD);
        }

        private void bVehicleKmKeyb_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.OK);
            // The on-screen keyboard is limited to digits, matching the Telephone keyboard set on
            // the field.
            ControlHelper.ShowKeyboard(TbVehicleKm, KeyboardForm.KeyboardType.NUMBER_ONLY, KeyboardForm.KeyboardDefaultType.NUMBER, Translate("titleVehicleKm"));
        }

        public void ResetTextBox()
        {
            TbVehicleKm.Text = string.Empty;
        }

        public void FocusTextBox()
        {
            ControlHelper.Focus(TbVehicleKm);
        }

        // START: Login closure management
        public object[] GetLoginData()
        {
            return new object[] { TbVehicleKm.Text };
        }

        public void RestoreLoginData(object[] data)
        {
            // Expects data[0] to be a string or null; any other type throws an
            // InvalidCastException.
            this.TbVehicleKm.Text = (string)data[0];
        }
        // END: Login closure management

        private void ManageFocusing(params TextBox[] textboxes)
        {
            foreach (TextBox tb in textboxes)
            {
                tb.GotFocus += new EventHandler(tb_GotFocus);
                tb.LostFocus += new EventHandler(tb_LostFocus);
            }
        }

        private void tb_LostFocus(object sender, EventArgs e)
        {
            SetTextBoxColor(sender, System.Drawing.Color.White);
        }

        private void tb_GotFocus(object sender, EventArgs e)
        {
            SetTextBoxColor(sender, System.Drawing.Color.LightGreen);
        }

        private void SetTextBoxColor(object sender, System.Drawing.Color color)
        {
            TextBox tbTemp = sender as TextBox;

            // Guards against a sender that is not a TextBox, for which the colour is left alone.
            if (tbTemp != null)
            {
                tbTemp.BackColor = color;
            }
        }

        void IScannableModule.Scan(string currentScannedCode)
        {
            // A scan is only accepted into the field while it is visible and focused; otherwise
            // the driver is asked to pick a field first.
            if (!SetContentIfFocusedAndVisible(tbVehicleKm, currentScannedCode))
            {
                ShowConfirmMsgWithClickSound("msgChooseATextboxBeforeScanning", SoundManager.Sound.ERROR);
            }
        }

        private bool SetContentIfFocusedAndVisible(TextBox textbox, string text)
        {
            if (textbox.Visible && textbox.Focused)
            {
                // The scanned code replaces the whole field text rather than being appended.
                textbox.Text = text;
                return true;
            }
            return false;
        }

        #region "Code de x"
        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Logging failures are swallowed so that disposal itself cannot be stopped by the
            // logger.
            try { Logger.Debug("VehicleKmModule disposing."); }
            catch {  }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            try { Logger.Debug("VehicleKmModule disposed."); }
            catch {  }
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez
        /// pas le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VehicleKmModule));
            this.pbVehicleKmFwd = new System.Windows.Forms.PictureBox();
            this.bVehicleKmKeyb = new System.Windows.Forms.Button();
            this.tbVehicleKm = new System.Windows.Forms.TextBox();
            this.lVehicleKm = new System.Windows.Forms.Label();
            this.pbVehicleKmBack = new System.Windows.Forms.PictureBox();
            this.modulePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // modulePanel
            // 
            this.modulePanel.BackColor = System.Drawing.Color.Yellow;
            this.modulePanel.Controls.Add(this.pbVehicleKmBack);
            this.modulePanel.Controls.Add(this.bVehicleKmKeyb);
            this.modulePanel.Controls.Add(this.tbVehicleKm);
            this.modulePanel.Controls.Add(this.lVehicleKm);
            this.modulePanel.Controls.Add(this.pbVehicleKmFwd);
            // 
            // pbVehicleKmFwd
            // 
            this.pbVehicleKmFwd.Image = ((System.Drawing.Image)(resources.GetObject("pbVehicleKmFwd.Image")));
            this.pbVehicleKmFwd.Location = new System.Drawing.Point(173, 252);
            this.pbVehicleKmFwd.Name = "pbVehicleKmFwd";
            this.pbVehicleKmFwd.Size = new System.Drawing.Size(65, 40);
            this.pbVehicleKmFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbVehicleKmFwd.Click += new System.EventHandler(this.pbVehicleKmFwd_Click);
            // 
            // bVehicleKmKeyb
            // 
            this.bVehicleKmKeyb.Location = new System.Drawing.Point(201, 121);
            this.bVehicleKmKeyb.Name = "bVehicleKmKeyb";
            this.bVehicleKmKeyb.Size = new System.Drawing.Size(35, 26);
            this.bVehicleKmKeyb.TabIndex = 45;
            this.bVehicleKmKeyb.Text = "...";
            this.bVehicleKmKeyb.Click += new System.EventHandler(this.bVehicleKmKeyb_Click);
            // 
            // tbVehicleKm
            // 
            this.tbVehicleKm.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.tbVehicleKm.Location = new System.Drawing.Point(1, 121);
            this.tbVehicleKm.Name = "tbVehicleKm";
            this.tbVehicleKm.Size = new System.Drawing.Size(198, 26);
            this.tbVehicleKm.TabIndex = 44;
            // 
            // lVehicleKm
            // 
            this.lVehicleKm.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lVehicleKm.Location = new System.Drawing.Point(2, 72);
            this.lVehicleKm.Name = "lVehicleKm";
            this.lVehicleKm.Size = new System.Drawing.Size(233, 49);
            this.lVehicleKm.Text = "Key in the km";
            // 
            // pbVehicleKmBack
            // 
            this.pbVehicleKmBack.Image = ((System.Drawing.Image)(resources.GetObject("pbVehicleKmBack.Image")));
            this.pbVehicleKmBack.Location = new System.Drawing.Point(3, 252);
            this.pbVehicleKmBack.Name = "pbVehicleKmBack";
            this.pbVehicleKmBack.Size = new System.Drawing.Size(65, 40);
            this.pbVehicleKmBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbVehicleKmBack.Click += new System.EventHandler(this.pbVehicleKmBack_Click);
            // 
            // VehicleKmModule
            // 
            this.tbVehicleKm.SetKeyboard(Xamarin.Forms.Keyboard.Telephone);

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "VehicleKmModule";
            this.modulePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pbVehicleKmFwd;
        private System.Windows.Forms.Button bVehicleKmKeyb;
        private System.Windows.Forms.TextBox tbVehicleKm;
        private System.Windows.Forms.Label lVehicleKm;
        private System.Windows.Forms.PictureBox pbVehicleKmBack;

        #endregion
    }
}
