// Stand-in of Android.OS.Build and Android.OS.Process (part of the Android stand-in, see README.md).
namespace Android.OS
{
	public partial class Build : Java.Lang.Object
	{
		public static readonly string Brand = "generic";
		public static readonly string Model = "Device stand-in";

		public partial class VERSION : Java.Lang.Object
		{
			public static readonly string Release = "4.4.2";
		}
	}

	public partial class Process : Java.Lang.Object
	{
		public static int MyPid() { return System.Environment.ProcessId; }

		/// <summary>Killing the app's own process ends the app's run (the Device exits); the host
		/// process itself is never killed.</summary>
		public static void KillProcess(int pid)
		{
			if (pid == MyPid())
				Android.Host.Host.Kill();
		}
	}
}
