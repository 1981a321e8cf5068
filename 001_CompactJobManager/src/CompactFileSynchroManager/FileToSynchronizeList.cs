using System;
using System.Collections.Generic;

namespace CompactFileSynchroManager
{
    /// <summary>
    /// List of files to synchronize, with a separate lock object exposed through SyncRoot.
    /// </summary>
    public class FileToSynchronizeList : List<FileToSynchronize>
    {
        #region Member variables
        /// <summary>
        /// This lock object is not used by the list itself; callers that share the list must lock
        /// on it.
        /// </summary>
        private object _syncRoot = new object();
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// Initializes a new instance of the FileToSynchronizeList class.
        /// </summary>
        public FileToSynchronizeList()
            : base()
        {
        }

        /// <summary>
        /// Constructor - Initializes a new instance of the FileToSynchronizeList class.
        /// </summary>
        /// <param name="c">IEnumerable<FileToSynchronize></param>
        public FileToSynchronizeList(IEnumerable<FileToSynchronize> c)
            : base (c)
        {
        }

        #endregion


        #region Accessors
        public object           SyncRoot            { get { return _syncRoot; } }
        #endregion

        #region Methods

        /// <summary>
        /// Returns a shallow copy of the current Object. This is a different Object but refers to the same objects.
        /// </summary>
        public FileToSynchronizeList Clone()
        {
            // The clone shares its FileToSynchronize items and gets a new SyncRoot, so locking the
            // clone does not guard the original.
            return new FileToSynchronizeList(this);
        }

        #endregion
    }
}
