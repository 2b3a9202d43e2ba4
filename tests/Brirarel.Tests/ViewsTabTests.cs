using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Brirarel.Tests.AppSession;

namespace Brirarel.Tests
{
	/// <summary>The views tab and the view editor (issue 6), connected to a demo server that the
	/// Device routes to the video server stand-in.</summary>
	[Collection("App")]
	public class ViewsTabTests : IDisposable
	{
		private readonly AppSession _session = new AppSession();

		public void Dispose()
		{
			_session.Dispose();
		}

		/// <summary>Connects the second demo server; the views tab opens with the default views.</summary>
		private void Connect(Device.DeviceRun run)
		{
			run.Command("item lstView 1");
			Await(run, _session.En.NewView);
		}

		[Fact]
		public void NewViewOfTwoCamerasOnTheFourGridComesFirst()
		{
			var en = _session.En;
			using (var run = _session.Start())
			{
				Connect(run);
				string screen = Do(run, "item lstView 3", "tap linear2", "dialog " + en.Cameras4, "type etNewViewName Pair",
					"item CheckablelistView1 0", "item CheckablelistView1 2", "tap button1");
				Assert.Matches("row 0:\\s+LinearLayout\\s+ImageView #imageItem img=one_four\\s+LinearLayout\\s+TextView #title \"Pair\"\\s+TextView #itemName \"" + en.Cameras4 + "\"", screen);
			}
		}

		/// <summary>With six cameras (Storage enabled and two more): a smaller grid keeps the first
		/// ticks that fit, a tick past the grid is refused, and no tick left is refused on saving.</summary>
		[Fact]
		public void TicksNeverExceedTheGridAndNoneIsRefused()
		{
			var en = _session.En;
			var more = "<Camera id=\"11111111-2222-3333-4444-555555555555\" name=\"Gate\" />" +
				"<Camera id=\"11111111-2222-3333-4444-666666666666\" name=\"Roof\" /></VideoServer>";
			using (var session = new AppSession(config => config.Replace("disabled=\"true\"", "disabled=\"false\"").Replace("</VideoServer>", more)))
			using (var run = session.Start())
			{
				run.Command("item lstView 1");
				Await(run, en.NewView);
				string screen = Do(run, "item lstView 3", "tap linear2", "dialog " + en.Cameras4, "item CheckablelistView1 0",
					"item CheckablelistView1 1", "item CheckablelistView1 4", "tap linear2", "dialog " + en.Cameras2);
				Assert.Equal(new[] { "0", "1" }, Regex.Matches(screen, "row (\\d) checked").Select(m => m.Groups[1].Value));

				screen = run.Command("item CheckablelistView1 2");
				Assert.Contains(en.AddCameraError1 + 2, screen);
				Assert.Equal(2, Regex.Matches(screen, "row \\d checked").Count);

				screen = Do(run, "dialog " + en.Ok, "item CheckablelistView1 0", "item CheckablelistView1 1", "tap button1");
				Assert.Contains("TOAST: " + en.NoCamerasAdd, screen);
				Assert.Contains("ACTIVITY AddViewActivity", screen);
			}
		}

		[Fact]
		public void RemovedViewStaysRemovedAfterRestart()
		{
			var en = _session.En;
			using (var run = _session.Start())
			{
				Connect(run);
				string screen = Do(run, "longitem lstView 1", "dialog " + en.Remove, "dialog " + en.Yes);
				Assert.DoesNotContain(en.View2, screen);
				Assert.Contains(en.View1, screen);
			}
			using (var run = _session.Start())
			{
				Connect(run);
				string screen = run.Screen();
				Assert.DoesNotContain(en.View2, screen);
				Assert.Contains(en.View3, screen);
			}
		}
	}
}
