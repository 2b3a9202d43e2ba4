/*
 * Limits toasts to one per 2.5 seconds. Show displays a message at once when the gap has passed.
 * Otherwise it stores the message and starts a one-shot timer for the rest of the gap. Later calls
 * only replace the stored text, so the newest one is posted to the UI thread when the timer fires.
 */
using System;
using Android.Widget;
using Android.Content;
using Brirarel.UIControls.Additional;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;


namespace Brirarel
{
	public class CustomToast
	{
		private readonly Context _context;
		private readonly RunOnUiThread _runOnUiThread;
		private readonly Timer _toastTimer = new Timer();
		private DateTime _lastToastTime = DateTime.MinValue;
		private string _lastMessage = string.Empty;

		public CustomToast (Context context, RunOnUiThread runOnUiThread)
		{
			_context = context;
			_runOnUiThread = runOnUiThread;
			InitializeToastTimer ();
		}

		public void Show(string message)
		{
			if (_lastToastTime != DateTime.MinValue) {
				var milliseconds = (DateTime.UtcNow - _lastToastTime).TotalMilliseconds;
				// A held message whose timer has not fired yet keeps later ones waiting too.
				if (milliseconds < 2500 || _toastTimer.Enabled) {
					// Waits out the rest of the gap, e.g. 2500 - 1000 = 1500 ms; Math.Max keeps
					// the interval at least 1 ms once the gap is already over.
					_toastTimer.Interval = Math.Max(1, 2500 - milliseconds);
					_lastMessage = message;
					if (!_toastTimer.Enabled)
						_toastTimer.Start ();
					return;
				}
			}
			Toast.MakeText (_context, message, ToastLength.Short).Show ();
			_lastToastTime = DateTime.UtcNow;
		}

		public void Clear()
		{
			_toastTimer.Enabled = false;
		}

		private void InitializeToastTimer ()
		{
			_toastTimer.Enabled = false;
			_toastTimer.AutoReset = false;
			_toastTimer.Elapsed += ToastTimerElapsed;
		}
		
		private void ToastTimerElapsed (object sender, ElapsedEventArgs e)
		{
			var lastMessage = _lastMessage;
			_runOnUiThread (() => Toast.MakeText (_context, lastMessage, ToastLength.Short).Show ());
			_lastToastTime = DateTime.UtcNow;
		}

	}
}
