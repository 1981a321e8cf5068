/*
 * Declares two void callbacks: one takes a phone status and a number, the other only a number.
 */
namespace CompactConnectionManager
{
    #region Public delegate description
	public delegate void DbbPhoneStatusChangedHandler(ConnectionMgr.DbbPhoneStatus ps, string number);
	public delegate void DbbPhoneMissedCallHandler(string number);
    #endregion
}
