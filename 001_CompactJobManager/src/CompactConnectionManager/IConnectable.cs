/*
 * Declares the contract a host object fulfils for the connection layer. It reports an identifier,
 * category lists, authentication state and extra arguments, and it shows messages. It also exposes
 * many void commands, each taking at most one string, int or bool. The contract fixes only
 * signatures; call order and threading are left to implementers.
 */
namespace CompactConnectionManager
{
	using System.Data.SqlClient;

	using CompactDataTransfer;

    public interface IConnectable
	{
		string GetId();
		string[] GetCustomCategoriesToProcessBase();
		bool IsAuthenticated();
		string[] GetCategoriesToCountAtRebootBase();
		object[] GetCustomArgs();


		void ShowMsg(string msg);

		// Debug methods
		void EnableTrace();

		void DisableTrace();

		void EnableGpsLog();

		void DisableGpsLog();

		void EnableLogDebug();

		void DisableLogDebug();

		void SynchroStatusContent();

		void TextFileContent(string filename);

		void DirectoryListing(string path);

		void FileDeletion(string files);

		void DirectoryDeletion(string path);

		void FileDeletionOnStart(string files);

		void ResetSynchro();

		void CmdExecuteQuery(string query);

		void CmdExecuteNonQuery(string query);

		void ExecuteQueryPersistence(string query);

		void ExecuteNonQueryPersistence(string query);

		void GetDateTimeInfo();

		void CmdDumpMem();

		void CmdEnvironmentAndDeviceInfo();
		void EnableSpecificLog(string logTypeStr);

		void DisableSpecificLog(string logTypeStr);

		void DisableAllSpecificLog();

		void EnableSpecificLogOnlyWhenFlush();

		void DisableSpecificLogOnlyWhenFlush();

		void FlushSpecificLog();

		void SetAutoSendLogInterval(int interval);

		void SetPollDebugInterval(bool enabled);

		void MoveFile(string parameters);

		void MoveFileOnStart(string parameters);

		void ExecuteScript(string script);

		void SendLog();

		void Reboot();

		/// <summary>
		/// Unlike the other members, this one returns a DataMessage, built from a category name and
		/// an untyped payload.
		/// </summary>
		DataMessage GetMQueueDataMsg(string categoryName, object data);
	}
}
