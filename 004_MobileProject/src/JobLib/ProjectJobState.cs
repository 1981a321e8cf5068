/*
 * Wraps a JobBase passed at construction as a CustomJobState and exposes it read-only through Job.
 */
using JobLib;

namespace JobLib
{
    public class ProjectJobState : CompactJobManager.CustomJobState
    {
        private CompactJobManager.JobBase _job;

        public ProjectJobState(CompactJobManager.JobBase job) {
            _job = job;
        }

        public CompactJobManager.JobBase Job
        {
            get
            {
                return _job;
            }
        }
    }
}
