/*
 * Declares one method that returns signature details as a string.
 */
namespace CompactModuleManager
{
	public interface ISignatureDetailsUser
	{
		string GetSignatureDetails();
	}

}
