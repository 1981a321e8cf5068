/*
 * Event data that pairs one sentence string with an integer counter, both set once in the
 * constructor and read-only after that.
 */
using System;

namespace CompactGPSManager.GPSLib
{
	public class GpsSentenceEventArgs : EventArgs
	{
		private string sentence="";
		private int counter;
		public string Sentence
		{
			get
			{
				return this.sentence;
			}
		}
		public int Counter
		{
			get
			{
				return this.counter;
			}
		}
		public GpsSentenceEventArgs(string sentence,int counter)
		{
			this.counter=counter;
			this.sentence=sentence;
		}
	}
}
