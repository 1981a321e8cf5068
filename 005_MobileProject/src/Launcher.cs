/*
 * Reads the module's name and three-part version from an embedded version.xml once and caches the
 * result for later calls. It also reports, as a string, the version of the assembly that defines
 * MainFormBase, turning any failure there into an ApplicationException.
 */
using System;
using CompactConnectionManager;
using CompactLogManager;
using CompactUpdateManager;
using CompactUtilities;
using System.Reflection;
using System.Xml;

namespace MobileProject
{
    public static class Launcher
    {
        #region private Static fields
        private static ModuleVersion _currentVersion = null;
        /// <summary>
        /// The flag, not a null test on _currentVersion, marks that parsing has succeeded.
        /// </summary>
        private static bool _currentVersionParsed = false;
        #endregion
        #region public static members

        public static ModuleVersion GetCurrentVersion()
        {
            // Read version file just once
            if (_currentVersionParsed == false)
            {
                XmlDocument xmlVersions = new XmlDocument();
                xmlVersions.Load(Utility.GetEmbeddedResourceStream(@"version.xml"));
                // Each number is read from an attribute of the root versions element. An absent
                // attribute gives an empty string, and Convert.ToInt32 throws on it before the
                // flag is set, so the next call parses again.
                _currentVersion = new ModuleVersion()
                {
                    Name = xmlVersions["versions"].GetAttribute("name"),
                    Major = Convert.ToInt32(xmlVersions["versions"].GetAttribute("maj")),
                    Minor = Convert.ToInt32(xmlVersions["versions"].GetAttribute("min")),
                    Build = Convert.ToInt32(xmlVersions["versions"].GetAttribute("bld"))
                };
                _currentVersionParsed = true;
            }
            return _currentVersion;
        }

        /// <summary>
        /// Retrieve mobile framework version
        /// </summary>
        public static string GetMobileFwk()
        {
            string ret = string.Empty;


            try
            {
                Assembly assembly = Assembly.GetAssembly(typeof( MainFormBase));
                if (assembly != null)
                {
                    ret =  assembly.GetName().Version.ToString();
                }
                else
                {
                    throw new ApplicationException("Invalid assembly");
                }
            }
            catch (Exception e)
            {             
                throw new ApplicationException("GetMobileFwk() ERROR : " + e.ToString()); 
			}   

			return ret;
        }
        #endregion 		
    }
}
