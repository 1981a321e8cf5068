using System.Collections.Generic;
using System.IO;

namespace CompactLogManager
{
	/// <summary>
	/// Newest creation date first, so a purge keeps the last messages.
	/// </summary>
	public class CompareFileInfoByDate : IComparer<FileInfo>
	{
		public int Compare(FileInfo x, FileInfo y)
		{
			return y.CreationTime.CompareTo(x.CreationTime);
		}
	}
}
