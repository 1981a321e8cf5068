/*
 * Builds and logs a text summary of the device and runtime environment, applies the stored volume
 * and data message parameters, and gives a configuration check hook that derived forms override.
 * The environment text is kept in a field as well as being written to the debug log. The check
 * runs through CheckConfigBase, which adds logging around the virtual CheckConfig and adds no
 * checks of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Android.Content;
using CompactConfigFileManager;
using CompactConnectionManager;
using CompactFormManager;
using CompactGPSManager;
using CompactInternetManager;
using CompactJobManager;
using CompactListManager;
using CompactLogManager;
using CompactModuleManager;
using static CompactModuleManager.SignatureDetailsModule;
using CompactPersistenceManager;
using CompactPersistenceManager.Attributes;
using CompactSynchroManagerClient;
using CompactTranslationManager;
using CompactUpdateManager;
using CompactUtilities;
using CompactUtilities.SynchronizedParameters;
using CrossPlatformModule.Utils.JsApi;
using JobLibFramework;
using LicenseManager;
using OpenNETCF.Windows.Forms;
using ServiceLocation;
using ServiceLocation.Services;
using XPFCore.Services.ServiceInterfaces;
using TimeZoneHelper;
using CompactMessenger;
using static CompactModuleManager.ModuleBase;

namespace MobileProject
{
    /// <summary>
    /// Summary description for MainFormBase.
    /// </summary>
    public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, ILoggable, IGeofencingable, IJob, IMessengerable<JavascriptApi>, IModulable, IUser, IInvokableForm, IInvokable, ITranslatable, ISignatureDetailsUser, IDisposable, IMobileListManager, IParametersProvider, ICurrentJobProvider, INavigationProvider, ISynchroContainer, IPhoneManager, IUrlOpener, LicenseManager.IMainForm
    {

        #region Public methods

        public event Action<XmlDocument> OnReadConfig;
        #endregion

        #region Protected methods:

        /// <summary>
        /// Log device environment and version information.
        /// </summary>
        private void LogEnvironmentAndDeviceInformation()
        {
            Logger.In();
            // The text is kept in a field as well as logged, so it stays available after this call
            // returns.
            _newEnvironmentAndDeviceInfo = GetEnvironmentAndDeviceInformation();
            Logger.Debug(_newEnvironmentAndDeviceInfo);
        }

        private string GetEnvironmentAndDeviceInformation()
        {
            Logger.In();
            // Each entry goes on its own CRLF-terminated line, and tabs indent the values under
            // the heading.
            string sep = "\r\n";
            string indentation = "\t";
            string result = "EnvironmentAndDeviceInformation" + sep;
            // Values are wrapped in apostrophes so that an empty value still shows up as '' in the
            // log.
            result += indentation + indentation + indentation + ("'" + Utility.GetOemInfo() + "'") + sep;
            result += indentation + indentation + indentation + ("'" + Environment.OSVersion.Platform.ToString() + "'") + sep;
            result += indentation + indentation + indentation + "'" + Android.OS.Build.VERSION.Release + "'" + sep;
            result += indentation + "CF" + indentation + indentation + ("'" + Environment.Version + "'") + sep;
            result += indentation + "OS" + indentation + indentation + ("'" + Environment.OSVersion.ToString() + "'") + sep;
            // The last line always ends with sep, so this drops it. The result is the heading plus
            // five value lines with no trailing CRLF.
            if (result.EndsWith(sep))
                result = result.Substring(0, result.Length - sep.Length);
            return result;
        }

        /// <summary>
        /// Check and use system parameters.
        /// </summary>
        private void ManageParameters()
        {
            Logger.In();
            // The volume is applied first, and then the data message parameters are set up.
            ManageVolume(_volume);

            InitDataMessageParameters();
        }

        /// <summary>
        /// Check and use the volume parameter.
        /// </summary>
        /// <param name="volume"></param>
        private void ManageVolume(CompactUtilities.SoundManager.Volumes volume)
        {
            Logger.In();

            // Set the volume
            CompactUtilities.SoundManager.SetVolumeIfHigher(volume);
        }

        /// <summary>
        /// Adds entry and exit logging around the virtual hook, so checks in derived forms show up
        /// in the trace.
        /// </summary>
        private void CheckConfigBase()
        {
            Logger.In();

            // DO NOT Call code inside the base class !
            // Because the project name can be choosen in the dbb configuration file
            // [mobileapp] section

            CheckConfig();

            Logger.Out();
        }

        /// <summary>
        /// The base version only logs entry, so an override does not need to call it.
        /// </summary>
        protected virtual void CheckConfig()
        {
            Logger.In();
        }

        #endregion
    }
}
