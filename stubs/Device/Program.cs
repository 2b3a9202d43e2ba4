// Stand-in of the Android device (see README.md): starts the app, prints the screen, then runs the
// typed commands read from standard input (one a line), printing the screen after each.
using System;

namespace Device
{
	static class Program
	{
		static int Main(string[] args)
		{
			var run = new DeviceRun();
			Console.WriteLine(run.Start(args));
			string line;
			while (run.Ended == null && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0) continue;
				Console.WriteLine("> " + line.Trim());
				Console.WriteLine(run.Command(line));
			}
			run.Stop();
			// The app's own threads (streams, requests) end with the device.
			Environment.Exit(0);
			return 0;
		}
	}
}
