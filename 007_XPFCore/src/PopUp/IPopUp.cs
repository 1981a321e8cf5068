/*
 * Shows a user message styled as OK or ERROR.
 */
namespace XPFCore.PopUp
{
	public enum PopUpType
	{
		OK,
		ERROR
	}

	public interface IPopUp
	{
		void ShowPopUp(string msg, PopUpType type);
	}
}
