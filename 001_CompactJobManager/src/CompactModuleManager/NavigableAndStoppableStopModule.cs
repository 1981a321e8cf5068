/*
 * A stop module with two extra picture buttons: one calls User.NavigateToQG and the other
 * User.ShowStops. The three-argument Setup sets whether the GPS button shows before handing off to
 * the base Setup. Dispose wraps its debug logging in try/catch so that a logging failure cannot
 * interrupt disposal.
 */
using System;
using System.Windows.Forms;
using CompactUtilities;
using CompactJobManager;

using CompactModuleManager;

namespace CompactModuleManager
{
    public class NavigableAndStoppableStopModule : StopModule
    {
        [ObsoleteAttribute("NavigableAndStoppableStopModule() is obsolete. It is only used by the designer of VS", true)]
        public NavigableAndStoppableStopModule() 
        {
        }

        public NavigableAndStoppableStopModule(ModuleBase.IUser user)
            : base(user)
        {
            InitializeComponent();            
        }

        /// <summary>
        /// GPS visibility is set before the base Setup runs; the stops button is always shown.
        /// </summary>
        public void Setup(StopModule.StopType stopType, bool showStopInfo, bool showGps) 
        {
            pbGps.Visible = showGps;
            Setup(stopType, showStopInfo);

        }

        void pbGps_Click(object sender, EventArgs e)
        {
            User.NavigateToQG();
        }


        void pbStops_Click(object sender, EventArgs e)
        {
            User.ShowStops();
        }

        protected override void Dispose(bool disposing)
        {
            try { CompactLogManager.Logger.Debug("CheckListStopModule disposing."); }
            catch { }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            try { CompactLogManager.Logger.Debug("CheckListStopModule disposed."); }
            catch { }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigableAndStoppableStopModule));
            this.pbGps = new System.Windows.Forms.PictureBox();
            this.pbStops = new System.Windows.Forms.PictureBox();
            this.modulePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // modulePanel
            // 
            this.modulePanel.Controls.Add(this.pbGps);
            this.modulePanel.Controls.Add(this.pbStops);
            // 
            // pbGps
            // 
            this.pbGps.Image = ((System.Drawing.Image)(resources.GetObject("pbGps.Image")));
            this.pbGps.Location = new System.Drawing.Point(63, 252);
            this.pbGps.Name = "pbGps";
            this.pbGps.Size = new System.Drawing.Size(55, 40);
            this.pbGps.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbGps.Click += new System.EventHandler(this.pbGps_Click);
            // 
            // pbStops
            // 
            this.pbStops.Image = ((System.Drawing.Image)(resources.GetObject("pbStops.Image")));
            this.pbStops.Location = new System.Drawing.Point(124, 252);
            this.pbStops.Name = "pbStops";
            this.pbStops.Size = new System.Drawing.Size(55, 40);
            this.pbStops.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbStops.Click += new System.EventHandler(this.pbStops_Click);
            // 
            // NavigableAndStoppableStopModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "NavigableAndStoppableStopModule";
            this.modulePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pbGps;
        private System.Windows.Forms.PictureBox pbStops;
    }
}
