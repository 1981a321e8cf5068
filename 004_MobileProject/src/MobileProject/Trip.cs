/*
 * Holds a trip's code, its executed count and its job list. Only the list reference is readonly,
 * so jobs can still be added or removed.
 */
using System.Collections.Generic;
using CompactJobManager;
using CompactLogManager;
using CompactUtilities;
using ServiceLocation;
using ServiceLocation.Services;

namespace MobileProject
{
	public class Trip
	{
		public int               ExecutedCount;
		public string            Code;
		public readonly List<JobBase> Jobs = new List<JobBase>();
	}
}
