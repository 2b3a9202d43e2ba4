/*
 * Works the Settings tab by list-row index, and each test owns its own AppSession and run. A
 * refused frame rate must leave the old value in place. A chosen full-screen frame rate must
 * appear in the stream requests the server receives. Choosing Russian must relabel the tabs.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Localization;
using Xunit;
using static Brirarel.Tests.AppSession;

namespace Brirarel.Tests
{
	/// <summary>The Settings tab (issue 11): row 1 is the full-screen fps, row 12 the language.</summary>
	[Collection("App")]
	public class SettingsTests
	{
		[Fact]
		public void RefusedFpsKeepsTheOldValueAndShowsTheDialog()
		{
			using (var session = new AppSession())
			using (var run = session.Start())
			{
				var en = session.En;
				// Typing 45 into row 1's editor and confirming must raise an error dialog whose
				// message is the fps input text.
				string screen = Do(run, "tab 2", "item android:list 1", "type EditText 45", "dialog OK");
				Assert.Contains("DIALOG \"" + en.Error + "\"", screen);
				Assert.Contains("message: \"" + en.InputFps + "\"", screen);
				// Once the dialog is closed with back, the full-screen row's value must still read
				// 10.
				Assert.Matches("TextView #android:title \"" + en.FullScreen + "\"\\s+TextView #android:summary \"[^\"]*\"\\s+TextView \"10\"", Do(run, "back"));
			}
		}

		[Fact]
		public void FullScreenFpsReachesTheFullScreenStreamRequest()
		{
			using (var session = new AppSession())
			using (var run = session.Start())
			{
				// Row 9 is "Stay awake": the grid holds the wake lock only while it is shown.
				Do(run, "tab 2", "item android:list 1", "type EditText 7", "dialog OK", "item android:list 9", "tab 0");
				session.OpenFourGrid(run);
				// The grid is drawn once a 400x240 bitmap appears, and its activity line must
				// carry the wake lock.
				Assert.Contains("ACTIVITY MultiPictureController wakelock", Await(run, "bitmap 400x240"));
				// Hall, the MJPEG camera, is the third cell: bottom left of the 480x745 grid.
				Do(run, "touch DynamicGrid down 120 558", "touch DynamicGrid up 120 558");
				Assert.DoesNotContain("wakelock", Await(run, "ACTIVITY FullScreen"));
				// Waits until any request asks for a full-screen stream.
				GridTests.WaitUntil(run, s => session.Server.Requests.Any(r => r.Contains("fullscreen=on")));
				var hall = session.Server.Requests.Where(r => r.Contains("channelid=68109849-45c7-4bae-a696-e59239321f6e")).ToArray();
				// The grid asks for Hall at 4 fps with fullscreen off, and full screen asks at the
				// 7 fps set above.
				Assert.Contains(hall, r => r.Contains("/mobile?") && r.Contains("&fps=4&fullscreen=off"));
				Assert.Contains(hall, r => r.Contains("/mobile?") && r.Contains("&fps=7&fullscreen=on"));
			}
		}

		[Fact]
		public void SwitchingTheLanguageChangesTheTabLabels()
		{
			var ru = new MyLocalizationStrings();
			using (var session = new AppSession())
			using (var run = session.Start())
			{
				string screen = Do(run, "tab 2", "item android:list 12", "dialog " + session.En.Russian);
				// The first three title texts on the screen are read as the tab labels, in order.
				var tabs = Regex.Matches(screen, "TextView #android:title \"([^\"]+)\"").Take(3).Select(m => m.Groups[1].Value);
				Assert.Equal(new[] { ru.Servers, ru.Views, ru.Settings }, tabs);
				Assert.Contains(ru.Perm, screen);
			}
		}
	}
}
