/*
 * Contract for components that report synchronisation status, overall or by name, and supply a
 * parameter array for a named synchronisation.
 */
using System.Windows.Forms;
using CompactLogManager;
using System.Xml.Serialization;
using CompactUtilities.SynchronizedParameters;

namespace CompactSynchroManagerClient
{
    public interface ISynchronizable
    {
        SynchroClientStatusList GetSynchroStatusList();
        SynchroClientStatus GetSynchroStatus(string syncName);
        object[] GetSynchroParameters(string synchroName);
    }
}
