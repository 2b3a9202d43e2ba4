using System;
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

		[Fact]
		public void TickingMoreCamerasThanTheGridHoldsIsRefused()
		{
			var en = _session.En;
			using (var run = _session.Start())
			{
				Connect(run);
				string screen = Do(run, "item lstView 3", "tap linear2", "dialog " + en.Cameras2,
					"item CheckablelistView1 0", "item CheckablelistView1 1", "item CheckablelistView1 2");
				Assert.Contains(en.AddCameraError1 + 2, screen);
				Assert.Equal(2, Regex.Matches(screen, "row \\d checked").Count);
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
