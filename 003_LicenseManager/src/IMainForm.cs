using System;
using System.Xml;

using CompactDataTransfer;


namespace LicenseManager {
	/// <summary>
	/// What LicenceMgr needs from the main form (MainFormBase implements it explicitly).
	/// </summary>
	public interface IMainForm {
		event Action<XmlDocument> OnReadConfig;
		event Action OnInitApplicationStarted;

		// the stored licence, as LicenseInfo.ToXml wrote it
		string LicenseInfo { get; set; }
		bool MustShowPanelCannotWork { set; }
		bool MessengerSynchroEnabled { set; }

		void LockLicense();
		void UnlockLicense();
		void ForceLogOffIfLogged();
		void CloseApp();

		string GetDeviceSerial();
		string GetProjectName();
		DataMessage GetAckDataMsg(string category, object[] data);

		void CreateLicensePanels(out IPanel checkingLicensePanel, out ILicenseRequestForm requestForm, out IWaitingLicensePanel waitingLicensePanel);
		}
	}
