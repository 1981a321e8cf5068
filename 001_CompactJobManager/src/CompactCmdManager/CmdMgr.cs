/*
 * Keeps an install directory in static state shared by every caller, along with the names of two
 * executables, and offers static entry points for enabling process retrieval, getting executable
 * names and calling a command by name with string parameters.
 */
using System;

namespace CompactCmdManager
{
    public class CmdMgr
    {
        #region Members
        static private string _installDir = string.Empty;
        internal const string _toolsExe = "CompactTools.exe";
        internal const string _toolsExeForPicture = "CompactCameraCapture.exe";
        #endregion

        #region Constructors
        static public void Init(string installDir)
        {
            // Only an exact empty string is rejected; a null argument is not equal to
            // string.Empty, so it passes this check and is stored as the directory.
            if (installDir == string.Empty)
                throw new System.ArgumentException("Parameter cannot be empty"); 
            _installDir = installDir;
        }
        #endregion
 
        #region Public Static Functions
        static public void EnableGetProcesses(int interval)
        {
        }
        static public void EnableGetProcesses()
        {
        }
        static public string GetExeForPicture()
        {
            return "";
        }
        static public string GetExe()
        {
            return "";
        }
        static private string GetExe(string exe)
        {
            return "";
        }
        static public void MethodCall(string cmdName, string[] param)
        {
        }

        #endregion
    }

}
