using System;
using System.Diagnostics;

namespace allalor.common.time {
	/// <summary>
	/// Class for getting a Date/Time value similar to DateTime.Now
	/// but that is not bound to the system time and that you can
	/// set arbitrary with very high resoltion.
	/// <note>
	/// If you want to shift the time for your clock - if you want to calibrate in
	/// some way, just set the CurrentTime to the new desired value!!
	/// </note>
	/// </summary>
	public class Clock : IDisposable {
		private DateTime	_currentTime;
		private Stopwatch	_stopwatch;


		#region Construction

		/// <summary>
		/// Construct a new Clock that is bound to its instances initialization time!
		/// </summary>
		public Clock() {
			Init();
		}



		#endregion


		/// <summary>
		/// Indicates if the clock is ticking or not.
		/// </summary>
		public bool IsTicking {
			get {
				return _stopwatch.IsRunning;
			}
		}


		/// <summary>
		/// Get or set the time of the clock! 
		/// </summary>
		public DateTime CurrentTime {
			get {
				return _currentTime + _stopwatch.Elapsed;
			}
			set {
				_currentTime = value;
				_stopwatch.Reset();
				StartTicking();
			}
		}

		/// <summary>
		/// Dispose pattern.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Dispose pattern.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (_stopwatch == null) {
				return;
			}
			StopTicking();
			_stopwatch = null;

		}

		/// <summary>
		/// Finalizer.
		/// </summary>
		~Clock() {
			Dispose(false);
		}

		private void Init() {
			_currentTime = DateTime.Now;
			_stopwatch = new Stopwatch();
			StartTicking();
		}

		/// <summary>
		/// Starts letting the clock tick!
		/// Called internally at initialization, call after StopTicking to restart clock!
		/// </summary>
		public void StartTicking() {
			_stopwatch.Start();
		}


		/// <summary>
		/// Stops ticking, but does not destroy the stopwatch, that can be restared with StartTicking!
		/// You will not be able to notice the stop, except for that time will not go...
		/// </summary>
		public void StopTicking() {
			_stopwatch.Stop();
		}

	}
}
