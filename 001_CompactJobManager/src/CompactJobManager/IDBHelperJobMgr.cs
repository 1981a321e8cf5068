/*
 * Declares lookups returning planned jobs, phases for a job type, an unplanned job, and the
 * allowed states for a phase type.
 */
using System.Windows.Forms;

namespace CompactJobManager
{
    public interface IDBHelperJobMgr
    {
        JobList GetPlannedJobs(bool showExecuted);
        PhaseList GetPhases(string typeJob);
        JobBase GetUnplannedJob(string type);
        PhaseStateList GetAllowedStates(string typePhase);
    }
}
