using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Device;
using VideoServer;
using Xunit;
using static Brirarel.Tests.AppSession;

namespace Brirarel.Tests
{
	/// <summary>PTZ control of Yard (issue 10) on a 480x800 screen, checked in the stand-in
	/// server's camera state: continuous moves in any direction, zoom, move-to, presets.</summary>
	[Collection("App")]
	public class PtzTests : IDisposable
	{
		private readonly AppSession _session = new AppSession();

		public void Dispose()
		{
			_session.Dispose();
		}

		private PtzState Yard
		{
			get { return _session.Server.Config.Cameras.Single(c => c.Name == "Yard").State; }
		}

		/// <summary>Connects, opens Yard full screen and its PTZ screen.</summary>
		private DeviceRun OpenPtz()
		{
			var run = _session.Start();
			_session.OpenFourGrid(run);
			run.Command("tap Yard");
			Await(run, "ACTIVITY FullScreen");
			run.Command("tap ptzButton");
			Await(run, "ACTIVITY PtzController");
			return run;
		}

		/// <summary>Polls the camera's state (at most 5 s) until it passes the check.</summary>
		private void WaitState(Func<PtzState, bool> check, string what)
		{
			var end = DateTime.UtcNow.AddSeconds(5);
			while (!check(Yard) && DateTime.UtcNow < end) Thread.Sleep(50);
			Assert.True(check(Yard), what + ": " + Yard.Describe());
		}

		[Fact]
		public void JoystickDragUpLeftMovesTheCameraThatWayAndReleaseStopsIt()
		{
			using (var run = OpenPtz())
			{
				// The pad is 192 px square; its knob is dragged from the centre up and to the left.
				Do(run, "touch Joystick down 96 96", "touch Joystick move 36 36");
				WaitState(s => s.LastCommand == "startmove", "no startmove");
				WaitState(s => s.Pan < -2 && s.Tilt > 2, "not moving left and up");

				run.Command("touch Joystick up 36 36");
				WaitState(s => s.LastCommand == "stop", "no stop");
				double pan = Yard.Pan;
				Thread.Sleep(300);
				Assert.Equal(pan, Yard.Pan);
			}
		}

		[Fact]
		public void PresetChosenByNameSendsTheCameraThere()
		{
			using (var run = OpenPtz())
			{
				// The button is enabled (and drawn green) once the presets have arrived.
				GridTests.WaitUntil(run, s => s.Contains("ImageButton #ButtonPresets img=ICManualPtzPresetGreen"));
				var screen = run.Command("tap ButtonPresets");
				Assert.Contains("\"Gate\"", screen);
				run.Command("tap Parking");
				WaitState(s => s.LastCommand == "gotopreset", "no gotopreset");
				Assert.Equal(new[] { 75.0, -25.0, 4.0 }, new[] { Yard.Pan, Yard.Tilt, Yard.Zoom });
			}
		}

		[Fact]
		public void MoveToTapSendsTheTappedPointOfThePicture()
		{
			using (var run = OpenPtz())
			{
				GridTests.WaitUntil(run, s => Regex.IsMatch(s, @"surface 1920x1080 frames [1-9]"));
				Assert.Contains(_session.En.MoveTo + _session.En.Activate, run.Command("tap ButtonMoveToMode"));

				// The 16:9 picture is 480x270 from y 265: (120, 300) is a quarter across and 35 px
				// down, which the server's 1920x1080 makes x=480, y=140.
				var screen = Do(run, "touch VideoViewPtz down 120 300", "touch VideoViewPtz up 120 300");
				Assert.Contains("TouchView", screen);
				WaitState(s => s.LastCommand == "moveto", "no moveto");
				Assert.Equal(-15.0, Yard.Pan, 1);
				Assert.Equal(12.5, Yard.Tilt, 1);
			}
		}
	}
}
