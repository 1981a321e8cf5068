/*
 * Builds the Android panels for the license flow and exposes them through the license manager's
 * interfaces. PanelAdapter wraps a Panel, attaches it to a container, and passes IPanel Show and
 * Hide on to actions given by the caller. LicenseRequestForm builds the request screen with a
 * language picker, device name and reference fields, a serial label, and OK and Close toolbar
 * icons. WaitingLicensePanel builds the waiting screen with a resend button, a spinner, and Back
 * and Close icons. Each one wraps its native controls in adapters, so the license logic works only
 * through IButton and IText.
 */
using CrossPlatformModule.Controls;
using LicenseManager;
using System;
using System.Windows.Forms;
using XPFAndroidModules.ControlAdapters;
using Xamarin.Forms;
using System.ComponentModel;
using TimeZoneHelper;
using CompactUtilities;
using CompactFormManager;
using Label = System.Windows.Forms.Label;
using Button = System.Windows.Forms.Button;

namespace MobileProject.LicenseManagement
{
	#region PANELS
	/// <summary>
	/// Holds no show or hide logic of its own: the caller decides how a panel is shown or hidden,
	/// and the panel is passed to that code.
	/// </summary>
	internal class PanelAdapter : IPanel
	{
		private readonly Action<Panel> _show;
		private readonly Action<Panel> _hide;
		//
		protected readonly Panel _panel;

		public PanelAdapter(Panel panel, Action<Panel> show, Action<Panel> hide, ControlContainer container)
		{
			_panel = panel;
			_show = show;
			_hide = hide;
			// The panel is attached to the container at construction, before any Show call.
			_panel.Container = container;
		}
		#region IPanel
		void IPanel.Show()
		{
			_show(_panel);
		}
		void IPanel.Hide()
		{
			_hide(_panel);
		}
		#endregion IPanel

		public Panel Panel { get { return _panel; } }
	}

	internal class LicenseRequestForm : PanelAdapter, ILicenseRequestForm
	{
		/// <summary>
		/// Builds the controls and layout, then stores adapters for the controls that the license
		/// logic reads or drives.
		/// </summary>
		public LicenseRequestForm(Action<Panel> showPanel, Action<Panel> hidePanel, ControlContainer container,MainFormBase mainFormBase)
			: base(new Panel(), showPanel, hidePanel, container)
		{
			var lNotLicensed = new Label { Name = "lNotLicensed", Text = "This app is not licensed yet." };
			var lEncodeData = new Label { Name = "lEncodeData", Text = "Please, encode your data here below." };
			var lSerialTitle = new Label { Name = "lSerialTitle", Text = "Serial Number" };
			var lDeviceName = new Label { Name = "lDeviceName", Text = "Device name" };
			var lDeviceReference = new Label { Name = "lDeviceReference", Text = "Device reference" };
			var deviceSerial = new Label();
			var valDeviceName = new TextBox();
			var valDeviceReference = new TextBox();
			var bOK = new PictureBox();
			var bClose = new PictureBox();
			// Clicking OK shows the forced waiting message straight from the form; any handling of
			// the request goes through the OkButton adapter.
			bOK.Click += (sender, e) => mainFormBase.ShowForceWaiting("msgWaitingValidation",
				CompactUtilities.SoundManager.Sound.NORMAL, -1, 10);
			var lLanguage = new Label { Name = "lLanguage", Text = "Language" };
			var cbLanguage = mainFormBase.GetNewComboLanguages();

			// Only the fixed-text labels are registered for translation; the serial label and the
			// text boxes hold data.
			Utility.AddControlForTranslation(lNotLicensed);
			Utility.AddControlForTranslation(lEncodeData);
			Utility.AddControlForTranslation(lSerialTitle);
			Utility.AddControlForTranslation(lDeviceName);
			Utility.AddControlForTranslation(lDeviceReference);
			Utility.AddControlForTranslation(lLanguage);

			// EndAndExpand with End alignment pushes the serial to the bottom centre of the stack.
			deviceSerial.HorizontalOptions = LayoutOptions.Center;
			deviceSerial.VerticalOptions = LayoutOptions.EndAndExpand;
			deviceSerial.YAlign = Xamarin.Forms.TextAlignment.End;

			// layout
			var layout = new StackLayout();
			layout.Children.Add(lNotLicensed);
			layout.Children.Add(Utility.InitDataPanel(lLanguage, cbLanguage, true));
			{
				layout.Children.Add(Utility.InitFieldPanel(lDeviceName, valDeviceName, true));
				layout.Children.Add(Utility.InitFieldPanel(lDeviceReference, valDeviceReference, true));
			}
			layout.Children.Add(deviceSerial);
			layout.HeightRequest = 1000;

			// toolbar
			_panel.BackgroundColor = CompactStyles.Colors.DefaultBackground;
			// The bottom toolbar has five slots: Close goes in the third and OK in the fifth, and
			// the others stay empty.
			_panel.Content = Toolbar.GetToolbarGrid(layout, Toolbar.GetBottomToolbar(
				null,
				null,
				new ToolbarIcon(ToolbarIcons.Cancel,"bClose",CompactStyles.Colors.ToolbarGreyIcon,bClose),
				null,
				new ToolbarIcon(ToolbarIcons.Ok,"tbiOk",CompactStyles.Colors.ToolbarGreenIcon,bOK)
			));

			//
			_okButton = new PictureBoxAdapter(bOK);
			// These adapters are what the interface properties return, so the license logic never
			// touches the native controls.
			_deviceSerial = new LabelAdapter(deviceSerial);
			_deviceName = new TextBoxAdapter(valDeviceName);
			_deviceReference = new TextBoxAdapter(valDeviceReference);
			_bClose = new PictureBoxAdapter(bClose);
		}
		#region ILicenseRequestForm

		/// <summary>
		/// Explicit interface implementations, reachable only through an ILicenseRequestForm
		/// reference.
		/// </summary>
		private CrossPlatformModule.Controls.IButton _okButton;
		CrossPlatformModule.Controls.IButton ILicenseRequestForm.OkButton
		{
			get { return _okButton; }
		}
		private CrossPlatformModule.Controls.IText _deviceSerial;
		CrossPlatformModule.Controls.IText ILicenseRequestForm.DeviceSerial
		{
			get { return _deviceSerial; }
		}
		private CrossPlatformModule.Controls.IText _deviceName;
		CrossPlatformModule.Controls.IText ILicenseRequestForm.DeviceName
		{
			get { return _deviceName; }
		}
		private CrossPlatformModule.Controls.IText _deviceReference;
		CrossPlatformModule.Controls.IText ILicenseRequestForm.DeviceReference
		{
			get { return _deviceReference; }
		}

		private CrossPlatformModule.Controls.IButton _bClose;
		CrossPlatformModule.Controls.IButton ILicenseRequestForm.bClose
		{
			get { return _bClose; }
		}
		#endregion ILicenseRequestForm
	}

	internal class WaitingLicensePanel : PanelAdapter, IWaitingLicensePanel
	{
		/// <summary>
		/// Same pattern as the request form: the panel gets a fixed name, and the resend, back and
		/// close controls are exposed through adapters.
		/// </summary>
		public WaitingLicensePanel(Action<Panel> showPanel, Action<Panel> hidePanel, ControlContainer container,MainFormBase mainFormBase)
			: base(new Panel { Name = "WaitingLicensePanel" }, showPanel, hidePanel, container)
		{
			var waiting = new Label { Name = "msgWaitingValidation", Text = "Waiting for validation…", HorizontalOptions = LayoutOptions.Center };
			var bResend = new Button { Name = "bRequestAgain", Text = "Request license again", HeightRequest = Utility.GetHeightPixelForPecentage(20) };
			// Resend shows the same forced waiting message as OK on the request form.
			bResend.Click += (sender, e) => mainFormBase.ShowForceWaiting("msgWaitingValidation",
				CompactUtilities.SoundManager.Sound.NORMAL, -1, 10);
			//
			var bBack = new PictureBox();
			var bClose = new PictureBox();
			var lLanguage = new Label { Name = "lLanguage", Text = "Language" };
			var cbLanguage = mainFormBase.GetNewComboLanguages();

			Utility.AddControlForTranslation(waiting);
			Utility.AddControlForTranslation(lLanguage);

			// layout
			var layout = new StackLayout();
			layout.Children.Add(Utility.InitDataPanel(lLanguage, cbLanguage, true));
			// Empty labels act as vertical spacers between the picker, the button and the waiting
			// text.
			layout.Children.Add(new Label { Text = "" });
			layout.Children.Add(bResend);
			layout.Children.Add(new Label { Text = "" });
			layout.Children.Add(waiting);
			layout.Children.Add(new Label { Text = "" });
			layout.Children.Add(new ActivityIndicator { IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center });

			// toolbar
			_panel.BackgroundColor = CompactStyles.Colors.DefaultBackground;
			// Back goes in the first toolbar slot and Close in the third; the rest stay empty.
			_panel.Content = Toolbar.GetToolbarGrid(layout, Toolbar.GetBottomToolbar(
				new ToolbarIcon(ToolbarIcons.Previous,"tbiBack",CompactStyles.Colors.ToolbarGreyIcon,bBack),
				null,	// no autre que Back et Close
				new ToolbarIcon(ToolbarIcons.Cancel,"bClose",CompactStyles.Colors.ToolbarGreyIcon,bClose),
				null,
				null
			));

			_bResend = new ButtonAdapter(bResend);
			_bBack = new PictureBoxAdapter(bBack);
			_bClose = new PictureBoxAdapter(bClose);
		}

		#region IWaitingLicensePanel impl
		/// <summary>
		/// Explicit implementations return the adapters built in the constructor.
		/// </summary>
		CrossPlatformModule.Controls.IButton IWaitingLicensePanel.bResend
		{
			get { return _bResend; }
		}
		CrossPlatformModule.Controls.IButton IWaitingLicensePanel.bClose
		{
			get { return _bClose; }
		}
		CrossPlatformModule.Controls.IButton IWaitingLicensePanel.bBack
		{
			get { return _bBack; }
		}

		private CrossPlatformModule.Controls.IButton _bResend;
		private CrossPlatformModule.Controls.IButton _bBack;
		private CrossPlatformModule.Controls.IButton _bClose;
		#endregion IWaitingLicensePanel impl
	}
	#endregion PANELS
}
