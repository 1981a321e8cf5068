/*
 * Panel contracts the licence flow drives: every panel can be shown and hidden, and the request
 * and waiting panels expose their buttons and text fields.
 */
using CrossPlatformModule.Controls;


namespace LicenseManager {
	public interface IPanel {
		void Show();
		void Hide();
		}

	public interface ILicenseRequestForm : IPanel {
		IButton OkButton { get; }
		IButton bClose { get; }
		IText DeviceSerial { get; }
		IText DeviceName { get; }
		IText DeviceReference { get; }
		}

	public interface IWaitingLicensePanel : IPanel {
		IButton bResend { get; }
		IButton bBack { get; }
		IButton bClose { get; }
		}
	}
