/*
 * Declares a predicate type that accepts or rejects a JobInfo by returning a bool.
 */
using JobLib;

namespace CompactJobManager
{
    #region Public delegate description
    public delegate bool JobInfoFilter(JobInfo jobInfo);
    #endregion
}
