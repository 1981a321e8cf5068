/*
 * Builds the screen for an XSL module: a web browser under a timer row, with a title above it and
 * a toolbar of abort, cancel and departure icons. Callers reach the three picture boxes and the
 * browser through adapter interfaces on IXslModuleView, set the title and timer texts through
 * properties, and get the finished panel through ModulePanel.
 */
using System.Windows.Forms;

using CrossPlatformModule.Modules;
using CrossPlatformModule.Controls;
using CrossPlatformModule.Core;
using XPFAndroidModules.ControlAdapters;
using CompactUtilities;

namespace XPFAndroidModules
{
    /// <summary>
    /// The view for XslModule
    /// </summary>
    public class XslModuleView : IXslModuleView, XPFModuleViewBase
    {
        #region Fields and properties

        private readonly IButton _fwd;
        private readonly IButton _back;
        private readonly IButton _cancel;
        private readonly IWebBrowser _wb;

        private Panel modulePanel = new Panel();
        Label lTitle = new Label();
        Label lTimer = new Label();
        Label lTime = new Label();

        #endregion

        #region Constructors

        /// <summary>
        /// Each adapter wraps the same PictureBox that is given to its toolbar icon, so the
        /// adapters refer to the controls the toolbar shows.
        /// </summary>
        public XslModuleView(ControlContainer container, string webBrowserName = "")
        {
            var pbFwd = new PictureBox();
            var pbBack = new PictureBox();
            var pbCancel = new PictureBox();

            var wb = new WebBrowser
            {
                Name = webBrowserName
            };

            _fwd = new PictureBoxAdapter(pbFwd);
            _back = new PictureBoxAdapter(pbBack);
            _cancel = new PictureBoxAdapter(pbCancel);
            _wb = new WebBrowserAdapter(wb);
            
            var gridView = ViewHelper.GetTimedView(wb, lTimer, lTime);

            // The left and right middle slots stay empty, so cancel sits in the middle slot
            // between abort and departure.
            modulePanel.Content = ViewHelper.GetClassicView(gridView, lTitle, new ToolbarIcon(ToolbarIcons.Back, "tbiAbort", CompactStyles.Colors.ToolbarRedIcon, pbBack), null, new ToolbarIcon(ToolbarIcons.Delete, "tbiCancel", CompactStyles.Colors.ToolbarRedIcon, pbCancel), null, new ToolbarIcon(ToolbarIcons.Forward, "tbiDeparture", CompactStyles.Colors.ToolbarGreenIcon, pbFwd));

			// A null container leaves the panel's Container unchanged.
			if (container != null)
            {
				modulePanel.Container = container;
			}
        }

        #endregion

        #region IXslModuleView members

        IButton IXslModuleView.bFwd { get { return _fwd; } }

        IButton IXslModuleView.bBack { get { return _back; } }

        IButton IXslModuleView.bCancel { get { return _cancel; } }

        IWebBrowser IXslModuleView.wbBrowser { get { return _wb; } }

        #endregion

        #region IXPFModuleView members

        /// <summary>
        /// lTitle is placed in the title row by GetClassicView, which also gives it the large font.
        /// </summary>
        public string Title
        {
			get { return lTitle.Text; }
			set { lTitle.Text = value; }
        }

        /// <summary>
        /// Timer and Time write the two labels that GetTimedView places side by side above the
        /// browser.
        /// </summary>
        public string Timer
        {
			get { return lTimer.Text; }
			set { lTimer.Text = value; }
        }

        public string Time
        {
			get { return lTime.Text; }
			set { lTime.Text = value; }
        }

        Panel XPFModuleViewBase.ModulePanel
        {
			get { return modulePanel; }
        }

		#endregion
	}
}
