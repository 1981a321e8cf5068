/*
 * Returns the five arguments as an object array in parameter order, so element positions match the
 * argument order.
 */
namespace LicenseManager.Library {
	/// <summary>
	/// Body of the LicenseApplication message.
	/// </summary>
	public static class LicenseRequestDatamessage {
		public static object[] GetData(string deviceName, string deviceReference, string deviceSerial, string projectName, string licenseType) {
			return new object[] { deviceName, deviceReference, deviceSerial, projectName, licenseType };
			}
		}
	}
