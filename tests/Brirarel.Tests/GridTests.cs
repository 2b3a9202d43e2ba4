/*
 * Checks the 2x2 grid of the first demo server through the device: live frames of the requested
 * cell size in all four cells, and a landscape drag that swaps two slots and is still in place
 * after the app restarts. Each test makes its own AppSession, and the first one enables every
 * camera in the settings text. WaitUntil, which FullScreenTests also uses, polls the screen until
 * a condition holds.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Device;
using Xunit;
using static Brirarel.Tests.AppSession;

namespace Brirarel.Tests
{
	/// <summary>The camera grid (issue 7) on the 480x800 device, connected to the first demo server.</summary>
	[Collection("App")]
	public class GridTests
	{
		/// <summary>
		/// The id after # changes whenever a cell shows a new bitmap.
		/// </summary>
		private static readonly Regex Cell = new Regex("ScalableImageView bitmap 400x240 #(\\w+)");

		/// <summary>Connects and opens "View 2", the 2x2 grid: cells of 240x400, asked for as 400x240.</summary>
		private static string OpenFourGrid(AppSession session, DeviceRun run)
		{
			session.OpenFourGrid(run);
			// Waits for three cells because, with the shipped settings, the fourth slot has no
			// camera.
			return WaitUntil(run, s => Cell.Matches(s).Count >= 3);
		}

		internal static string WaitUntil(DeviceRun run, Func<string, bool> shown)
		{
			var end = DateTime.UtcNow.AddSeconds(10);
			string screen;
			// Polls every 200 ms for up to 10 s. A failed wait reports the last screen.
			while (!shown(screen = run.Screen()) && DateTime.UtcNow < end)
				Thread.Sleep(200);
			Assert.True(shown(screen), screen);
			return screen;
		}

		private static string[] Titles(string screen)
		{
			return Regex.Matches(screen, "TextView \"([^\"]+)\" bg=title_channel").Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void FourCameraViewShowsLiveFramesOfTheCellSizeInEachCell()
		{
			// Switching every disabled camera to enabled gives the fourth slot a camera.
			using (var session = new AppSession(config => config.Replace("disabled=\"true\"", "disabled=\"false\"")))
			using (var run = session.Start())
			{
				OpenFourGrid(session, run);
				var screen = WaitUntil(run, s => Cell.Matches(s).Count == 4);
				Assert.Equal(new[] { "Entrance", "Yard", "Hall", "Storage" }, Titles(screen));
				var first = Cell.Matches(screen).Select(m => m.Groups[1].Value).ToArray();
				Thread.Sleep(1500);
				var later = Cell.Matches(run.Screen()).Select(m => m.Groups[1].Value).ToArray();
				Assert.Equal(4, later.Length);
				// After 1.5 s every cell must show a different bitmap than before.
				Assert.All(Enumerable.Range(0, 4), i => Assert.NotEqual(first[i], later[i]));
				var asked = session.Server.Requests.Where(r => r.Contains("/mobile?") && r.Contains("&resolutionX=400&resolutionY=240&fps=4&fullscreen=off"));
				// Each of the four channels must have been asked for at the cell size with fps 4.
				Assert.Equal(4, asked.Select(r => Regex.Match(r, "channelid=[^&]+").Value).Distinct().Count());
			}
		}

		[Fact]
		public void DragInLandscapeSwapsWithTheSlotUnderTheFingerAndIsSaved()
		{
			using (var session = new AppSession())
			{
				var swapped = new[] { session.En.CameraNotSelected, "Yard", "Hall", "Entrance" };
				using (var run = session.Start())
				{
					Assert.Equal(new[] { "Entrance", "Yard", "Hall", session.En.CameraNotSelected }, Titles(OpenFourGrid(session, run)));
					// 800x480: the grid below the panel is 800x425, cells 400x212 in two columns.
					Do(run, "rotate", "touch DynamicGrid down 200 106", "wait 400", "touch DynamicGrid move 210 116",
						"touch DynamicGrid move 600 400", "touch DynamicGrid up 600 400");
					Assert.Equal(swapped, Titles(run.Screen()));
				}
				// A second run on the same data folder must show the swapped order, which shows
				// that the change was saved.
				using (var run = session.Start())
					Assert.Equal(swapped, Titles(OpenFourGrid(session, run)));
			}
		}
	}
}
