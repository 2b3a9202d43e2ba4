// Stand-in of Android.Content.PM's enums (part of the Android stand-in, see README.md).
using System;

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4, FullSensor = 10 }

	[Flags]
	public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }
}
