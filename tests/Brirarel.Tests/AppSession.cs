using System;
using System.IO;
using Device;
using Localization;
using VideoServer;
using Xunit;

namespace Brirarel.Tests
{
	/// <summary>A video server stand-in and a data folder for runs of the app through the Device,
	/// with the English strings the screens are checked against.</summary>
	public sealed class AppSession : IDisposable
	{
		public readonly MyLocalizationStringsEn En = new MyLocalizationStringsEn();
		private readonly StandInServer _server = new StandInServer();
		private readonly string _data = Path.Combine(Path.GetTempPath(), "brirarel-app-" + Guid.NewGuid().ToString("N"));

		/// <summary>editConfig, if given, changes the server's settings text before the start.</summary>
		public AppSession(Func<string, string> editConfig = null)
		{
			string config = Path.Combine(AppContext.BaseDirectory, "videoserver.xml");
			if (editConfig != null)
			{
				Directory.CreateDirectory(_data);
				string text = editConfig(File.ReadAllText(config));
				File.WriteAllText(config = Path.Combine(_data, "videoserver.xml"), text);
			}
			_server.Start(0, config);
		}

		public int Port { get { return _server.Port; } }

		public StandInServer Server { get { return _server; } }

		/// <summary>Starts the app on the session's data folder, every request routed to the stand-in.</summary>
		public DeviceRun Start()
		{
			var run = new DeviceRun();
			run.Start("--data", _data, "--server", "127.0.0.1:" + Port, "--locale", "en-US");
			return run;
		}

		/// <summary>Connects to the first demo server and opens its "View 2", the 2x2 grid.</summary>
		public void OpenFourGrid(DeviceRun run)
		{
			run.Command("item lstView 0");
			Await(run, En.NewView);
			run.Command("item lstView 1");
		}

		/// <summary>Runs the commands and returns the screen after the last.</summary>
		public static string Do(DeviceRun run, params string[] commands)
		{
			string screen = null;
			foreach (var command in commands)
				screen = run.Command(command);
			return screen;
		}

		/// <summary>Waits at most 10 s for the text and returns the screen.</summary>
		public static string Await(DeviceRun run, string text)
		{
			Assert.True(run.WaitFor(text, 10000), "no \"" + text + "\" on the screen:" + Environment.NewLine + run.Screen());
			return run.Screen();
		}

		public void Dispose()
		{
			_server.Stop();
			if (Directory.Exists(_data)) Directory.Delete(_data, true);
		}
	}
}
