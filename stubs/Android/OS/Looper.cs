// Stand-in of Android.OS.Looper and Handler (part of the Android stand-in, see README.md): the
// app's one UI thread, a dedicated thread running posted work in order (delayed work when due).
// An exception thrown by app code on it is reported to the host (a device would crash the app).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	public sealed partial class Looper : Java.Lang.Object
	{
		sealed class Item { public long Due, Seq; public Action Run; public Handler Owner; }

		static Looper _main;
		readonly List<Item> _queue = new List<Item>();
		readonly Thread _thread;
		long _seq;
		bool _busy, _quit;

		Looper(string name)
		{
			_thread = new Thread(Loop) { IsBackground = true, Name = name };
			_thread.Start();
		}

		public static Looper MainLooper { get { return _main; } }

		/// <summary>Starts the UI thread of a run.</summary>
		internal static Looper PrepareMainLooper() { return _main = new Looper("UI thread"); }

		internal bool IsCurrentThread { get { return Thread.CurrentThread == _thread; } }

		internal void Enqueue(Action run, long delayMs, Handler owner)
		{
			lock (_queue)
			{
				if (_quit) return;
				_queue.Add(new Item { Due = System.Environment.TickCount64 + Math.Max(0, delayMs), Seq = _seq++, Run = run, Owner = owner });
				Monitor.PulseAll(_queue);
			}
		}

		public void Quit()
		{
			lock (_queue) { _quit = true; _queue.Clear(); Monitor.PulseAll(_queue); }
		}

		internal bool HasQuit { get { lock (_queue) return _quit; } }

		/// <summary>Waits until nothing is running and nothing is due (delayed work may remain).</summary>
		internal bool WaitIdle(int timeoutMs)
		{
			long end = System.Environment.TickCount64 + timeoutMs;
			lock (_queue)
				while (true)
				{
					long now = System.Environment.TickCount64;
					if (_quit || (!_busy && !_queue.Exists(i => i.Due <= now))) return true;
					if (now >= end) return false;
					Monitor.Wait(_queue, (int)Math.Min(50, end - now));
				}
		}

		void Loop()
		{
			// The app's UI code runs in the device's locale.
			try { Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Android.Host.Platform.Locale); }
			catch (System.Globalization.CultureNotFoundException) { }
			while (true)
			{
				Item next = null;
				lock (_queue)
				{
					while (next == null)
					{
						if (_quit) return;
						long now = System.Environment.TickCount64;
						Item first = null;
						foreach (var i in _queue)
							if (first == null || i.Due < first.Due || (i.Due == first.Due && i.Seq < first.Seq)) first = i;
						if (first != null && first.Due <= now) { _queue.Remove(first); next = first; _busy = true; }
						else Monitor.Wait(_queue, first == null ? 1000 : (int)Math.Min(1000, first.Due - now));
					}
				}
				try { next.Run(); }
				catch (Exception e) { Android.Host.Host.ReportCrash(e); }
				lock (_queue) { _busy = false; Monitor.PulseAll(_queue); }
			}
		}
	}

	public partial class Handler : Java.Lang.Object
	{
		public Handler(Looper looper) { Looper = looper; }

		public Looper Looper { get; private set; }

		public bool Post(Action action) { return PostDelayed(action, 0); }

		public bool PostDelayed(Action action, long delayMillis)
		{
			if (Looper == null || Looper.HasQuit) return false;
			Looper.Enqueue(action, delayMillis, this);
			return true;
		}
	}
}
