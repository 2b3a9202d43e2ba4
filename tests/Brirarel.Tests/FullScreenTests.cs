using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Device;
using Xunit;
using static Brirarel.Tests.AppSession;

namespace Brirarel.Tests
{
	/// <summary>One camera full screen (issue 8) on the 480x800 device, opened from the first demo
	/// server's "View 2": Entrance (H.264 1280x720 main, sound) and Hall (MJPEG only).</summary>
	[Collection("App")]
	public class FullScreenTests : IDisposable
	{
		private readonly AppSession _session = new AppSession();

		public void Dispose()
		{
			_session.Dispose();
		}

		private void Open(DeviceRun run, string camera)
		{
			_session.OpenFourGrid(run);
			Await(run, camera);
			// A tap on the camera's title must switch the activity to FullScreen.
			Assert.Contains("ACTIVITY FullScreen", run.Command("tap " + camera));
		}

		/// <summary>Waits at most 10 s for the file to grow past size; returns its new size.</summary>
		private static long WaitGrows(string path, long size)
		{
			var end = DateTime.UtcNow.AddSeconds(10);
			long now;
			// A file that does not exist yet counts as size 0. The loop polls every 200 ms.
			while ((now = File.Exists(path) ? new FileInfo(path).Length : 0) <= size && DateTime.UtcNow < end)
				Thread.Sleep(200);
			Assert.True(now > size, path + " did not grow past " + size);
			return now;
		}

		[Fact]
		public void H264CameraToastsItsResolutionAndPlaysItsSoundUntilMuted()
		{
			using (var run = _session.Start())
			{
				Open(run, "Entrance");
				Assert.True(run.WaitFor("TOAST: H.264 1280 x 720", 10000), run.Screen());
				Assert.Contains(_session.Server.Requests, r => r.Contains("/video?channelid=3b94402f") && r.Contains("&sound=on&soundformat=g711u"));

				var wav = (string)run.HostValue("Android.Host.MediaOut", "WavPath");
				// The inner wait passes the 44-byte WAV header and the outer wait requires further
				// growth, which shows that sound keeps arriving.
				WaitGrows(wav, WaitGrows(wav, 44));
				var pcm = File.ReadAllBytes(wav);
				int loudest = 0;
				// Reads 16-bit samples from byte 44 onward. Math.Abs takes the int form, so -32768
				// cannot overflow.
				for (int i = 44; i + 1 < pcm.Length; i += 2)
					loudest = Math.Max(loudest, Math.Abs((int)BitConverter.ToInt16(pcm, i)));
				Assert.True(loudest > 1000, "silence in " + wav);

				// Muting changes the button image and sets the host's output volume to 0.
				Assert.Contains("#soundButton img=SoundOff", run.Command("tap soundButton"));
				Assert.Equal(0f, (float)run.HostValue("Android.Host.MediaOut", "Volume"));
			}
		}

		[Fact]
		public void MjpegCameraAfterAStreamSwitchSavesOneScreenshotPerTapAndHidesThePanelsOnATap()
		{
			var en = _session.En;
			using (var run = _session.Start())
			{
				Open(run, "Hall");
				Assert.True(run.WaitFor("TOAST: Mjpeg 800 x 480", 10000), run.Screen());
				// Hall has no H.264 stream: the switch starts the mobile one again.
				Do(run, "tap optionsButton", "dialog " + en.SwitchVideoStream);
				Assert.True(run.WaitFor("TOAST: Mjpeg 800 x 480", 10000), run.Screen());

				// The screen returned after a single tap must carry exactly one SaveToGallery
				// toast.
				var screen = run.Command("tap screenShotButton");
				Assert.Single(Regex.Matches(screen, "TOAST: " + Regex.Escape(en.SaveToGallery)));
				var folder = Path.Combine((string)run.HostValue("Android.Host.Platform", "DataDir"), "sdcard", "Pictures", en.AppicationName);
				// Single also requires that the folder holds only this one file, named after the
				// camera with the date and time.
				Assert.Matches(@"Hall \d\d-\d\d-\d{4} \d\d-\d\d-\d\d\.jpg$", Assert.Single(Directory.GetFiles(folder)));

				screen = run.Command("tap VideoViewFullScreen");
				Assert.Contains("#topPanel invisible", screen);
				Assert.Contains("#bottomPanel invisible", screen);
			}
		}

		[Fact]
		public void ZoomStreamsTheMiniatureAgainAfterAResumeAndStreamsStillSwitch()
		{
			// Captures the id of the bitmap shown under MiniatureView; a new id means a new frame.
			var miniature = new Regex("MiniatureView[^\\n]*\\n\\s+ImageView bitmap \\d+x\\d+ #(\\w+)");
			Func<string, bool> miniatureStream = r => r.Contains("/mobile?channelid=3b94402f") && r.Contains("&fps=2&");
			using (var run = _session.Start())
			{
				Open(run, "Entrance");
				Assert.True(run.WaitFor("TOAST: H.264 1280 x 720", 10000), run.Screen());
				Do(run, "tap optionsButton", "dialog " + _session.En.Zoom, "tap Zoom in");
				Assert.Contains("ACTIVITY Archive", run.Command("tap archiveButton"));
				// Coming back from the archive has to restart the miniature's 2 fps mobile stream.
				Assert.Contains("ACTIVITY FullScreen", run.Command("back"));
				Assert.True(run.WaitFor("TOAST: H.264 1280 x 720", 10000), run.Screen());
				run.Command("tap Zoom in");
				var first = miniature.Match(GridTests.WaitUntil(run, s => miniature.IsMatch(s))).Groups[1].Value;
				GridTests.WaitUntil(run, s => miniature.IsMatch(s) && miniature.Match(s).Groups[1].Value != first);
				// There are exactly two miniature stream requests, one before the archive and one
				// after the resume.
				Assert.Equal(2, _session.Server.Requests.Count(miniatureStream));

				// With the miniature's stream running, main (H.264) -> mobile -> main again.
				Do(run, "tap optionsButton", "dialog " + _session.En.SwitchVideoStream);
				Assert.True(run.WaitFor("TOAST: Mjpeg 800 x 480", 10000), run.Screen());
				Do(run, "tap optionsButton", "dialog " + _session.En.SwitchVideoStream);
				Assert.True(run.WaitFor("TOAST: H.264 1280 x 720", 10000), run.Screen());
			}
		}
	}
}
