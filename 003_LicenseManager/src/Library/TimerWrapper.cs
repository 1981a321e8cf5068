using System;

using Xamarin.Forms;


namespace LicenseManager.Library {
	/// <summary>
	/// Calls back every interval on the UI thread until stopped; Start again restarts it with the new interval.
	/// </summary>
	public class TimerWrapper {
		private readonly Action _callback;
		// each Start/Stop ends the chain of ticks started before it
		private int _generation;

		public TimerWrapper(Action callback) {
			_callback = callback;
			}

		public void Start(int intervalSeconds) {
			int generation = ++_generation;
			Device.StartTimer(TimeSpan.FromSeconds(intervalSeconds), () => {
				if(generation != _generation) return false;
				_callback();
				return generation == _generation;
				});
			}

		public void Stop() {
			_generation++;
			}
		}
	}
