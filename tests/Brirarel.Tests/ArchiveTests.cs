using System;
using System.Text.RegularExpressions;
using System.Threading;
using Device;
using Xunit;
using static Brirarel.Tests.AppSession;

namespace Brirarel.Tests
{
	/// <summary>The camera's archive (issue 9): Entrance (H.264 main, MJPEG mobile) played from the
	/// stand-in's recording, whose frames carry their recorded time and which ends 60 s after the
	/// start time.</summary>
	[Collection("App")]
	public class ArchiveTests : IDisposable
	{
		private readonly AppSession _session = new AppSession();

		public void Dispose()
		{
			_session.Dispose();
		}

		/// <summary>The time the archive label shows ("ARCHIVE: dd.MM.yyyy H:mm:ss.ff"), MinValue before the first frame.</summary>
		private DateTime Label(DeviceRun run)
		{
			var m = Regex.Match(run.Screen(), Regex.Escape(_session.En.Archive) + @"(\d+)\.(\d+)\.(\d+) (\d+)\D(\d+)\D(\d+)\.(\d+)");
			if (!m.Success) return DateTime.MinValue;
			Func<int, int> g = i => int.Parse(m.Groups[i].Value);
			return new DateTime(g(3), g(2), g(1), g(4), g(5), g(6)).AddMilliseconds(g(7) * 10);
		}

		/// <summary>Polls the label (at most 10 s) until its time passes the check.</summary>
		private DateTime WaitLabel(DeviceRun run, Func<DateTime, bool> check, string what)
		{
			var end = DateTime.UtcNow.AddSeconds(10);
			DateTime t;
			while (!check(t = Label(run)) && DateTime.UtcNow < end) Thread.Sleep(200);
			Assert.True(check(t), what + ", the label shows " + t.ToString("o") + Environment.NewLine + run.Screen());
			return t;
		}

		[Fact]
		public void PlaysFromTheChosenTimeForwardThenBackwardAndShowsTheRecordingsEndOnH264AndMjpeg()
		{
			var en = _session.En;
			string lastFrame = en.LastFrame.Replace(Environment.NewLine, "\\n");
			using (var run = _session.Start())
			{
				run.Command("item lstView 1");
				Await(run, en.NewView);
				Do(run, "item lstView 1", "tap Entrance", "tap archiveButton");
				WaitLabel(run, t => t != DateTime.MinValue, "no archive frame");

				Do(run, "tap calendarButton", "dialog " + en.SelectionTime, "type numberPicker 10", "type numberPicker1 20",
					"type numberPicker2 30", "dialog " + en.Done);
				var chosen = new TimeSpan(10, 20, 30);
				var t1 = WaitLabel(run, t => t.TimeOfDay >= chosen && t.TimeOfDay < chosen.Add(TimeSpan.FromSeconds(5)), "not at 10:20:30");
				var t2 = WaitLabel(run, t => t > t1.AddSeconds(1), "not forward");

				run.Command("tap play_backward");
				var t3 = WaitLabel(run, t => t < t2.AddSeconds(-1), "not backward");

				// At 20x the 60 s of recording before t3 play in 3 s; H.264 first.
				Do(run, "tap buttonLimit", "dialog " + en.Speed20);
				Assert.Contains("H264Visualizer", Await(run, lastFrame));
				var end = Label(run);

				// The other stream is the camera's MJPEG one: with no camera running it plays forward from
				// the last frame, then ends the same way.
				Do(run, "tap buttonOptions", "dialog " + en.SwitchVideoStream);
				WaitLabel(run, t => t > end.AddSeconds(5), "no MJPEG frame");
				string screen = run.Screen();
				Assert.DoesNotContain("H264Visualizer", screen);
				Assert.DoesNotContain(lastFrame, screen);
				Await(run, lastFrame);
			}
		}
	}
}
