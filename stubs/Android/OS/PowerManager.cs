// Stand-in of Android.OS.PowerManager (part of the Android stand-in, see README.md): wake locks are
// recorded (PowerManager.WakeLocks) so a run can tell whether the screen is kept on.
using System;
using System.Collections.Generic;

namespace Android.OS
{
	[Flags]
	public enum WakeLockFlags { ScreenBright = 10 }

	public sealed partial class PowerManager : Java.Lang.Object
	{
		/// <summary>Every wake lock made during the run.</summary>
		public static readonly List<WakeLock> WakeLocks = new List<WakeLock>();

		public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
		{
			var w = new WakeLock(levelAndFlags, tag);
			lock (WakeLocks) WakeLocks.Add(w);
			return w;
		}

		public sealed partial class WakeLock : Java.Lang.Object
		{
			internal WakeLock(WakeLockFlags flags, string tag) { Flags = flags; Tag = tag; }
			public WakeLockFlags Flags { get; private set; }
			public string Tag { get; private set; }
			/// <summary>Acquire is counted: each Acquire needs a Release.</summary>
			public int HeldCount { get; private set; }
			public bool IsHeld { get { return HeldCount > 0; } }
			public void Acquire() { HeldCount++; }
			public void Release()
			{
				if (HeldCount == 0) throw new InvalidOperationException("WakeLock under-locked " + Tag);
				HeldCount--;
			}
		}
	}
}
