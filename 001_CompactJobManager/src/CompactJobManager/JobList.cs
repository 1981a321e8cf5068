/*
 * Keeps a list of jobs guarded by one lock object, with lookups and removals that match jobs by Id
 * rather than by reference. Each member defined here holds the lock for its whole pass over the
 * list. Inherited List members take no lock, so SyncRoot is exposed to be locked around them.
 */
using System.Collections.Generic;


namespace CompactJobManager
{
    public class JobList : List<JobBase>
    {
        private object _syncRoot = new object();


        public JobList()
        {}

        
        /// <summary>
        /// Holds the source list's SyncRoot while copying so that its contents stay put during the
        /// loop. The new list gets its own lock object.
        /// </summary>
        public JobList(JobList jobList)
        {
            lock (jobList.SyncRoot)
            {
                foreach (JobBase job in jobList)
                {
                    this.Add(job);
                }
            }
        }


        public object SyncRoot
        {
            get { return _syncRoot; }
        }


        /// <summary>
        /// Returns the position of the first job whose Id equals the given job's Id, or -1 when
        /// none matches.
        /// </summary>
        public int GetIndexOf(JobBase job)
        {
            int index = -1;

            lock (_syncRoot)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    JobBase ji = this[i];

                    if (ji.Id == job.Id)
                    {
                        index = i;
                        break;
                    }
                }
            }

            return index;
        }


        public override string ToString()
        {
            string value = string.Empty;

            lock (_syncRoot)
            {
                foreach (JobBase job in this)
                {
                    // Each id is followed by a semicolon, so jobs 3 and 7 give "3;7;", and an
                    // empty list gives an empty string.
                    value += job.Id + ";";
                }
            }

            return value;
        }


        /// <summary>
        /// Matches by Id, so a different object with the same Id is also removed. GetIndexOf takes
        /// the same lock again on the same thread, which Monitor allows.
        /// </summary>
        public bool Remove(JobBase job)
        {
            bool result = false;

            lock (_syncRoot)
            {
                int index = GetIndexOf(job);

                if (index > -1)
                {
                    base.Remove(this[index]);
                    result = true;
                }
            }

            return result;
        }


        public List<int> ToIdList()
        {
            List<int> result = new List<int>();

            lock (_syncRoot)
            {
                foreach (JobBase job in this)
                {
                    result.Add(job.Id);
                }
            }

            return result;
        }
    }
}
