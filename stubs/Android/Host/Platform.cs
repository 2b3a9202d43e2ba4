// Stand-in of the Android device's state (part of the Android stand-in, see README.md): the
// screen, the data folder, the locale and the app being run, set by the Device before a launch.
using System.Reflection;

namespace Android.Host
{
	public static partial class Platform
	{
		public static int ScreenWidth = 480;
		public static int ScreenHeight = 800;
		/// <summary>Pixels per dp (1.5 = hdpi, the class of a 480x800 phone).</summary>
		public static float Density = 1.5f;
		public static string DataDir = "data";
		public static string Locale = "en-US";
		public static string PackageName = "com.brirarel";
		/// <summary>The app's assembly (its Resource class and activities).</summary>
		public static Assembly AppAssembly;
		/// <summary>The app's Resources folder (layout/, xml/, drawable/).</summary>
		public static string ResourcesDir = "Resources";
	}
}
