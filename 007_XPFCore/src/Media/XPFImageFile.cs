/*
 * Describes an image file on disk, its path, optional in-memory bytes, thumbnail and tagged scope.
 */
using System;
using System.IO;

namespace XPFCore.Media
{
    public class XPFImageFile
	{
		public enum ScopeEnum
		{
			NONE,
			ANOMALY,
			DOCUMENT,
			INFO,
			CHECKLIST_INFO
		}

        ScopeEnum _scope;
        byte[] _bytes;
        string _id;
        string _thumbPath;

        /// <summary>
        /// Path.GetFileName takes the last segment for FileName, e.g. "/pics/a.jpg" gives "a.jpg".
        /// </summary>
        public readonly string AbsolutePath;
		/// <summary>
		/// Set once at construction in UTC, not from the file's own dates.
		/// </summary>
		public readonly DateTime Timestamp;

        public ScopeEnum Scope
        {
            get
            {
                return _scope;
            }
            set
            {
                _scope = value;
            }
        }
        public string FileName {
			get
			{
				return Path.GetFileName (AbsolutePath);
			}
        }
        public byte[] Bytes
        {
            get
            {
                return _bytes;
            }
            set
            {
                _bytes = value;
            }
        }
        public string Id
        {
            get
            {
                // On first read the Id is the file name's hash code as text, and it is cached
                // after that; setting null makes the next read recompute it.
                if (_id == null)
                    _id = FileName.GetHashCode().ToString();
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        public string ThumbnailPath
        {
            get
            {
                return _thumbPath;
            }
            set
            {
                _thumbPath = value;
            }
        }

        /// <summary>
        /// Scope starts as NONE.
        /// </summary>
        public XPFImageFile(string absPath, byte[] data)
		{
			AbsolutePath = absPath;
			_bytes = data;
			Timestamp = DateTime.UtcNow;
			_scope = ScopeEnum.NONE;
		}
	}
}
