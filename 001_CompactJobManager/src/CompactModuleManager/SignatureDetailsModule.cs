/*
 * Shows read-only signature details taken from an ISignatureDetailsUser, with a Sign button below
 * them. The constructor rejects a null user before any controls are built. Every InitModule call,
 * forward or back, re-reads the text through the checked SignatureDetailsUser accessor. Sign exits
 * with FWD, the only reason the enum defines.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CompactFormManager;
using CompactLogManager;

namespace CompactModuleManager
{
    public class SignatureDetailsModule : ModuleBase
    {
        #region Variables

        #region Other variables
        /// <summary>
        /// No initializer, so it holds FWD, the enum's first and only member, even before Sign is
        /// pressed.
        /// </summary>
        private ExitReasonEnum _exitReason;
        /// <summary>
        /// Set once in the constructor and never cleared; FillSignatureDetails reads it on every
        /// InitModule.
        /// </summary>
        private ISignatureDetailsUser _signatureDetailsUser;
        #endregion

        #region Designer variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnSignatureDetails;
        private System.Windows.Forms.Label lSignatureDetails;
        private System.Windows.Forms.TextBox tbSignatureDetails;
        private System.Windows.Forms.Button bSignatureDetailsSign;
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
        private void ExitModule(ExitReasonEnum r)
        {
            _exitReason = r;

            ExitModule();
        }
        #endregion

        public enum ExitReasonEnum
        {
            FWD
        }
        #endregion

        #region Constructor
        public SignatureDetailsModule(IUser user, ISignatureDetailsUser signatureDetailsUser)
            : base(user)
        {
            // Runs before InitializeComponent, so a null argument throws ArgumentNullException
            // before any control exists.
            EnableSignatureDetailsUser(signatureDetailsUser);

            InitializeComponent();

            Configure();
        }

        private void EnableSignatureDetailsUser(ISignatureDetailsUser signatureDetailsUser)
        {
            if (signatureDetailsUser == null)
            {
                throw new ArgumentNullException("EnableSignatureDetailsUser() ERROR : provided ISignatureDetailsUser is null");
            }

            _signatureDetailsUser = signatureDetailsUser;
        }
        #endregion

        #region Misc methods
        private void Configure()
        {
            // The details fill the screen, the Sign button below them.
            Xamarin.Forms.Grid details = new Xamarin.Forms.Grid();
            // The 100-star row takes all the height the auto row leaves after sizing to the
            // button.
            details.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(100, Xamarin.Forms.GridUnitType.Star) });
            details.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto });
            // Grid placement is (column, row): the text view goes in row 0 and the button in row 1
            // of the single column.
            details.Children.Add(tbSignatureDetails.TextView, 0, 0);
            details.Children.Add(bSignatureDetailsSign, 0, 1);

            modulePanel.Content = XPFAndroidModules.ViewHelper.GetClassicView(details, lSignatureDetails, null, null);
        }

        private bool IsSignatureDetailsUser
        {
            get
            {
                return (_signatureDetailsUser != null);
            }
        }

        /// <summary>
        /// Throws ApplicationException rather than returning null, through
        /// CheckIsSignatureDetailsUser.
        /// </summary>
        private ISignatureDetailsUser SignatureDetailsUser
        {
            get
            {
                CheckIsSignatureDetailsUser();

                return _signatureDetailsUser;
            }
        }
        #endregion

        #region Event handlers
        private void bSignatureDetailsSign_Click(object sender, EventArgs e)
        {
            ExitModule(ExitReasonEnum.FWD);
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// Refills whatever the value of isBack, so details that change between visits are shown
        /// fresh each time.
        /// </summary>
        protected override void InitModule(bool isBack)
        {
            FillSignatureDetails();
        }
        #endregion

        #region Check methods
        private void CheckIsSignatureDetailsUser()
        {
            if (!IsSignatureDetailsUser)
            {
                throw new ApplicationException("CheckIsSignatureDetailsUser(): ISignatureDetailsUser is null!");
            }
        }
        #endregion

        #region Fill Methods
        private void FillSignatureDetails()
        {
            // The text box is read-only, so this is the only way its text changes.
            tbSignatureDetails.Text = SignatureDetailsUser.GetSignatureDetails();
        }
        #endregion

        /// <summary>
        /// The log calls are wrapped in empty catches, so a failed log write cannot stop the
        /// components or the base class from being disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                CompactLogManager.Logger.Debug("SignatureDetailsModule disposing.");
            }
            catch { }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);

            try
            {
                CompactLogManager.Logger.Debug("SignatureDetailsModule disposed.");
            }
            catch { }
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lSignatureDetails = new System.Windows.Forms.Label();
            this.tbSignatureDetails = new System.Windows.Forms.TextBox();
            this.bSignatureDetailsSign = new System.Windows.Forms.Button();
            this.modulePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // modulePanel
            // 
            this.modulePanel.BackColor = System.Drawing.Color.SkyBlue;
            this.modulePanel.Controls.Add(this.lSignatureDetails);
            this.modulePanel.Controls.Add(this.tbSignatureDetails);
            this.modulePanel.Controls.Add(this.bSignatureDetailsSign);
            // 
            // lSignatureDetails
            // 
            this.lSignatureDetails.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lSignatureDetails.Location = new System.Drawing.Point(2, 0);
            this.lSignatureDetails.Name = "lSignatureDetails";
            this.lSignatureDetails.Size = new System.Drawing.Size(183, 20);
            this.lSignatureDetails.Text = "Details :";
            // 
            // tbSignatureDetails
            // 
            this.tbSignatureDetails.BackColor = System.Drawing.Color.White;
            this.tbSignatureDetails.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.tbSignatureDetails.Location = new System.Drawing.Point(2, 20);
            this.tbSignatureDetails.Multiline = true;
            this.tbSignatureDetails.Name = "tbSignatureDetails";
            this.tbSignatureDetails.ReadOnly = true;
            this.tbSignatureDetails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbSignatureDetails.Size = new System.Drawing.Size(231, 195);
            this.tbSignatureDetails.TabIndex = 1;
            // 
            // bSignatureDetailsSign
            // 
            this.bSignatureDetailsSign.Location = new System.Drawing.Point(80, 220);
            this.bSignatureDetailsSign.Name = "bSignatureDetailsSign";
            this.bSignatureDetailsSign.Size = new System.Drawing.Size(80, 40);
            this.bSignatureDetailsSign.TabIndex = 2;
            this.bSignatureDetailsSign.Text = "Sign";
            this.bSignatureDetailsSign.Click += new System.EventHandler(this.bSignatureDetailsSign_Click);
            // 
            // SignatureDetailsModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "SignatureDetailsModule";
            this.modulePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
