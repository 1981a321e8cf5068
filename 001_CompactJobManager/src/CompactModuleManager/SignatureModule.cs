/*
 * A signature capture screen with a contact text field, a signature pad and a comment field, laid
 * out in a three-row grid. Each exit button stores a reason (BACK, FWD or DETAILS) in ExitReason
 * before calling the base ExitModule, so the caller can read why the module closed. InitModule
 * clears the pad and both texts except when returning with isBack. The caller reads Contact,
 * Signature and Comment, and WriteSignatureInfo writes only the comment line.
 */
using System;
using System.IO;
using System.Windows.Forms;

using OpenNETCF.Windows.Forms;

using CompactFormManager;
using CompactModuleManager;

namespace CompactModuleManager
{
    public class SignatureModule : ModuleBase
    {
        public enum ExitReasonEnum { BACK, FWD, DETAILS }

        /// <summary>
        /// FWD is what ExitReason reports if no button has set a reason yet.
        /// </summary>
        private ExitReasonEnum _exitReason = ExitReasonEnum.FWD;
        public ExitReasonEnum ExitReason { get { return _exitReason; } }

        /// <summary>
        /// The reason is stored before the parameterless base ExitModule runs, so ExitReason is
        /// current by the time the module exits.
        /// </summary>
        private void ExitModule(ExitReasonEnum r)
        {
            _exitReason = r;
            ExitModule(); // without argument !
        }

        public SignatureModule(ModuleBase.IUser user)
            : base(user)
        {
            InitializeComponent();
            // Configure has to follow InitializeComponent because it places the controls created
            // there into the grid.
            Configure();
        }

        /// <summary>
        /// Configure module
        /// </summary> 
        private void Configure()
        {
            // The pad takes the room left between the contact field and the comment field.
            Xamarin.Forms.Grid fields = new Xamarin.Forms.Grid();
            // The contact and comment rows size to their content, and the single star row gives
            // the signature pad all remaining height.
            fields.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto });
            fields.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(100, Xamarin.Forms.GridUnitType.Star) });
            fields.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto });
            fields.Children.Add(CompactUtilities.Utility.InitFieldPanel(lSignatureContact, bSignatureContact, tbSignatureContact), 0, 0);
            fields.Children.Add(new Xamarin.Forms.Frame { Content = sgnSignature, OutlineColor = Xamarin.Forms.Color.Silver, Padding = 1 }, 0, 1);
            // A blank label fills the label slot of the comment row.
            fields.Children.Add(CompactUtilities.Utility.InitFieldPanel(new System.Windows.Forms.Label(), bSignatureComment, tbSignatureComment), 0, 2);

            modulePanel.Content = XPFAndroidModules.ViewHelper.GetClassicView(fields, lSignature, XPFAndroidModules.ViewHelper.MakeBackBtn(pbSignatureBack), null,
                new CompactUtilities.ToolbarIcon(CompactUtilities.ToolbarIcons.Info, "tbiDetails", CompactStyles.Colors.ToolbarGreyIcon, pbSignatureDetails),
                new CompactUtilities.ToolbarIcon(CompactUtilities.ToolbarIcons.Trash, "tbiClear", CompactStyles.Colors.ToolbarGreyIcon, pbSignatureClear),
                XPFAndroidModules.ViewHelper.MakeFwdBtn(pbSignatureFwd));
        }

        public string Contact { get { return tbSignatureContact.Text; } }
        public OpenNETCF.Windows.Forms.Signature Signature { get { return sgnSignature; } }
        public string Comment { get { return tbSignatureComment.Text; } }

        /// <summary>
        /// Initalize module (always first func to be called)
        /// </summary>
        /// <param name="isBack">If we come back and didn't especially push the cancel button, don't reset everything</param>
        override protected void InitModule(bool isBack)
        {
            base.InitModule(isBack);

            SetTitle("Signature");

            // Returning with isBack keeps the drawn signature and both texts.
            if (!isBack)
            {
                sgnSignature.Clear();
                tbSignatureContact.Text = string.Empty;
                tbSignatureComment.Text = string.Empty;
            }
        }

        /// <summary>
        /// Only the comment is written, as one line such as "left at door :". An empty comment
        /// writes nothing and returns false; text made only of spaces still counts as non-empty.
        /// </summary>
        public bool WriteSignatureInfo(TextWriter tw)
        {
            bool wroteSignatureInfo = false;

            if (Comment != string.Empty)
            {
                tw.WriteLine("{0} :", Comment);
                wroteSignatureInfo = true;
            }
           
            return wroteSignatureInfo;
        }

        private void pbSignatureFwd_Click(object sender, EventArgs e)
        {
            ExitModule(ExitReasonEnum.FWD);
        }

        private void pbSignatureBack_Click(object sender, EventArgs e)
        {
            ExitModule(ExitReasonEnum.BACK);
        }

        private void bSignatureContact_Click(object sender, EventArgs e)
        {
            PlaySound(CompactUtilities.SoundManager.Sound.OK);
            // The contact keyboard allows letters and numbers; the comment keyboard below also
            // allows symbols.
            CompactUtilities.ControlHelper.ShowKeyboard(tbSignatureContact, CompactUtilities.KeyboardForm.KeyboardType.LETTER_AND_NUMBER, Translate("titleSignatureContact"));
        }

        private void bSignatureComment_Click(object sender, EventArgs e)
        {
            PlaySound(CompactUtilities.SoundManager.Sound.OK);
            CompactUtilities.ControlHelper.ShowKeyboard(tbSignatureComment, CompactUtilities.KeyboardForm.KeyboardType.LETTER_AND_NUMBER_AND_SYMBOL, Translate("titleSignatureComment"));
        }

        private void pbSignatureClear_Click(object sender, EventArgs e)
        {
            // The pad is cleared only on Yes; No leaves the signature as drawn.
            ShowYesNoMsg("msgClearSignature", CompactUtilities.SoundManager.Sound.ERROR,
                answer =>
                {
                    if (answer == DialogResult.Yes)
                    {
                        sgnSignature.Clear();
                        PlaySound(CompactUtilities.SoundManager.Sound.OK);
                    }
                });
        }

        private void pbSignatureDetails_Click(object sender, EventArgs e)
        {
            ExitModule(ExitReasonEnum.DETAILS);
        }

        protected override void Dispose(bool disposing)
        {
            // Logging failures are swallowed so that disposal always reaches the component and
            // base cleanup.
            try { CompactLogManager.Logger.Debug("LoginModule disposing."); }
            catch { }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            try { CompactLogManager.Logger.Debug("LoginModule disposed."); }
            catch { }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignatureModule));
            this.pbSignatureDetails = new System.Windows.Forms.PictureBox();
            this.tbSignatureContact = new System.Windows.Forms.TextBox();
            this.bSignatureContact = new System.Windows.Forms.Button();
            this.bSignatureComment = new System.Windows.Forms.Button();
            this.tbSignatureComment = new System.Windows.Forms.TextBox();
            this.lSignatureContact = new System.Windows.Forms.Label();
            this.pbSignatureBack = new System.Windows.Forms.PictureBox();
            this.pbSignatureFwd = new System.Windows.Forms.PictureBox();
            this.pbSignatureClear = new System.Windows.Forms.PictureBox();
            this.lSignature = new System.Windows.Forms.Label();
            this.sgnSignature = new OpenNETCF.Windows.Forms.Signature();
            this.modulePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // modulePanel
            // 
            this.modulePanel.BackColor = System.Drawing.Color.SkyBlue;
            this.modulePanel.Controls.Add(this.pbSignatureDetails);
            this.modulePanel.Controls.Add(this.tbSignatureContact);
            this.modulePanel.Controls.Add(this.bSignatureContact);
            this.modulePanel.Controls.Add(this.bSignatureComment);
            this.modulePanel.Controls.Add(this.tbSignatureComment);
            this.modulePanel.Controls.Add(this.lSignatureContact);
            this.modulePanel.Controls.Add(this.pbSignatureBack);
            this.modulePanel.Controls.Add(this.pbSignatureFwd);
            this.modulePanel.Controls.Add(this.pbSignatureClear);
            this.modulePanel.Controls.Add(this.lSignature);
            this.modulePanel.Controls.Add(this.sgnSignature);
            // 
            // pbSignatureDetails
            // 
            this.pbSignatureDetails.Image = ((System.Drawing.Image)(resources.GetObject("pbSignatureDetails.Image")));
            this.pbSignatureDetails.Location = new System.Drawing.Point(185, 4);
            this.pbSignatureDetails.Name = "pbSignatureDetails";
            this.pbSignatureDetails.Size = new System.Drawing.Size(55, 40);
            this.pbSignatureDetails.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSignatureDetails.Click += new System.EventHandler(this.pbSignatureDetails_Click);
            // 
            // tbSignatureContact
            // 
            this.tbSignatureContact.BackColor = System.Drawing.Color.White;
            this.tbSignatureContact.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.tbSignatureContact.Location = new System.Drawing.Point(2, 49);
            this.tbSignatureContact.Name = "tbSignatureContact";
            this.tbSignatureContact.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbSignatureContact.Size = new System.Drawing.Size(196, 24);
            this.tbSignatureContact.TabIndex = 105;
            // 
            // bSignatureContact
            // 
            this.bSignatureContact.Location = new System.Drawing.Point(203, 48);
            this.bSignatureContact.Name = "bSignatureContact";
            this.bSignatureContact.Size = new System.Drawing.Size(35, 26);
            this.bSignatureContact.TabIndex = 106;
            this.bSignatureContact.Text = "...";
            this.bSignatureContact.Click += new System.EventHandler(this.bSignatureContact_Click);
            // 
            // bSignatureComment
            // 
            this.bSignatureComment.Location = new System.Drawing.Point(203, 224);
            this.bSignatureComment.Name = "bSignatureComment";
            this.bSignatureComment.Size = new System.Drawing.Size(35, 26);
            this.bSignatureComment.TabIndex = 113;
            this.bSignatureComment.Text = "...";
            this.bSignatureComment.Click += new System.EventHandler(this.bSignatureComment_Click);
            // 
            // tbSignatureComment
            // 
            this.tbSignatureComment.BackColor = System.Drawing.Color.White;
            this.tbSignatureComment.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.tbSignatureComment.Location = new System.Drawing.Point(2, 225);
            this.tbSignatureComment.Name = "tbSignatureComment";
            this.tbSignatureComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbSignatureComment.Size = new System.Drawing.Size(196, 24);
            this.tbSignatureComment.TabIndex = 112;
            // 
            // lSignatureContact
            // 
            this.lSignatureContact.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lSignatureContact.Location = new System.Drawing.Point(2, 30);
            this.lSignatureContact.Name = "lSignatureContact";
            this.lSignatureContact.Size = new System.Drawing.Size(180, 20);
            this.lSignatureContact.Text = "Contact :";
            // 
            // pbSignatureBack
            // 
            this.pbSignatureBack.Image = ((System.Drawing.Image)(resources.GetObject("pbSignatureBack.Image")));
            this.pbSignatureBack.Location = new System.Drawing.Point(2, 252);
            this.pbSignatureBack.Name = "pbSignatureBack";
            this.pbSignatureBack.Size = new System.Drawing.Size(55, 40);
            this.pbSignatureBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSignatureBack.Click += new System.EventHandler(this.pbSignatureBack_Click);
            // 
            // pbSignatureFwd
            // 
            this.pbSignatureFwd.Image = ((System.Drawing.Image)(resources.GetObject("pbSignatureFwd.Image")));
            this.pbSignatureFwd.Location = new System.Drawing.Point(183, 252);
            this.pbSignatureFwd.Name = "pbSignatureFwd";
            this.pbSignatureFwd.Size = new System.Drawing.Size(55, 40);
            this.pbSignatureFwd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSignatureFwd.Click += new System.EventHandler(this.pbSignatureFwd_Click);
            // 
            // pbSignatureClear
            // 
            this.pbSignatureClear.Image = ((System.Drawing.Image)(resources.GetObject("pbSignatureClear.Image")));
            this.pbSignatureClear.Location = new System.Drawing.Point(93, 252);
            this.pbSignatureClear.Name = "pbSignatureClear";
            this.pbSignatureClear.Size = new System.Drawing.Size(55, 40);
            this.pbSignatureClear.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSignatureClear.Click += new System.EventHandler(this.pbSignatureClear_Click);
            // 
            // lSignature
            // 
            this.lSignature.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Bold);
            this.lSignature.Location = new System.Drawing.Point(2, 6);
            this.lSignature.Name = "lSignature";
            this.lSignature.Size = new System.Drawing.Size(180, 20);
            this.lSignature.Text = "Signature";
            // 
            // sgnSignature
            // 
            this.sgnSignature.BackgroundImage = null;
            this.sgnSignature.Location = new System.Drawing.Point(2, 76);
            this.sgnSignature.Name = "sgnSignature";
            this.sgnSignature.Size = new System.Drawing.Size(236, 146);
            this.sgnSignature.TabIndex = 0;
            // 
            // SignatureModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "SignatureModule";
            this.modulePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lSignatureContact;
        private System.Windows.Forms.Button bSignatureContact;
        private System.Windows.Forms.TextBox tbSignatureContact;
        private System.Windows.Forms.PictureBox pbSignatureBack;
        private System.Windows.Forms.PictureBox pbSignatureFwd;
        private System.Windows.Forms.PictureBox pbSignatureClear;
        private System.Windows.Forms.Label lSignature;
        private OpenNETCF.Windows.Forms.Signature sgnSignature;
        private System.Windows.Forms.Button bSignatureComment;
        private System.Windows.Forms.TextBox tbSignatureComment;
        private System.Windows.Forms.PictureBox pbSignatureDetails;
    }
}
