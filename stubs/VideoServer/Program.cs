// Stand-in of the video-surveillance server, as a console program:
//   dotnet run --project stubs/VideoServer -- [--port 8080] [--config FILE]
// Listens on 127.0.0.1 only; the settings default to videoserver.xml beside the program.
using System;
using System.IO;
using System.Threading;

namespace VideoServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			var port = 8080;
			var config = Path.Combine(AppContext.BaseDirectory, "videoserver.xml");
			for (var i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
				else if (args[i] == "--config") config = args[i + 1];
				else { Console.Error.WriteLine("usage: VideoServer [--port 8080] [--config FILE]"); return 2; }
			}
			var server = new StandInServer();
			server.Start(port, config);
			Console.WriteLine("video server stand-in on 127.0.0.1:{0}, {1} cameras, settings {2}", server.Port, server.Config.Cameras.Count, config);
			var done = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			done.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
