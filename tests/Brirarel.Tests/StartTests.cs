/*
 * Starts the app twice over one temporary data directory, first with an English locale and then
 * with a Russian one, and checks that the main screen's texts follow the locale. The English run
 * also walks the options menu: the Info screen, back to the main screen, and Exit. The directory
 * is removed in finally, even when an assertion fails.
 */
using System;
using System.IO;
using Device;
using Localization;
using Xunit;

namespace Brirarel.Tests
{
	/// <summary>The app's start as a user sees it, through the Device's host API.</summary>
	[Collection("App")]
	public class StartTests
	{
		[Fact]
		public void StartShowsServersMenuAndAboutAndFollowsTheDeviceLocale()
		{
			var en = new MyLocalizationStringsEn();
			var ru = new MyLocalizationStrings();
			// A new GUID makes each run's data directory unique.
			string data = Path.Combine(Path.GetTempPath(), "brirarel-start-" + Guid.NewGuid().ToString("N"));
			try
			{
				using (var run = new DeviceRun())
				{
					string screen = run.Start("--data", data, "--locale", "en-US");
					Assert.Contains("ACTIVITY MainActivity", screen);
					foreach (var text in new[] { en.Servers, en.Views, en.Settings, en.Perm, en.Novosibirsk, en.ServerAdd })
						Assert.Contains(text, screen);

					Assert.Contains($"MENU: [{en.ServerAdd}] [{en.Info}] [{en.Exit}]", run.Command("menu"));
					screen = run.Command("menu " + en.Info);
					Assert.Contains("ACTIVITY Logo", screen);
					Assert.Contains(en.WebAddress, screen);
					Assert.Contains("ACTIVITY MainActivity", run.Command("back"));
					// Exit ends the run, and the reply then starts with ENDED.
					Assert.StartsWith("ENDED", run.Command("menu " + en.Exit));
				}
				using (var run = new DeviceRun())
				{
					// This run reuses the same data directory, so only the locale differs.
					string screen = run.Start("--data", data, "--locale", "ru-RU");
					foreach (var text in new[] { ru.Servers, ru.Views, ru.Settings, ru.Perm, ru.Novosibirsk })
						Assert.Contains(text, screen);
				}
			}
			finally
			{
				// Deletes recursively, and only if the app created the directory.
				if (Directory.Exists(data)) Directory.Delete(data, true);
			}
		}
	}
}
