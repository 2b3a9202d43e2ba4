/*
 * Drives the servers tab with scripted device commands against a local video server. It checks
 * three things: a server added with good credentials connects and lists its views, a wrong
 * password shows the server's refusal text, and removing one of two servers keeps the other
 * server's saved view after a restart. xUnit creates a new instance for each test, so each test
 * gets its own AppSession, which Dispose releases. AddServer only builds the command list, and Do
 * plays it in order.
 */
using System;
using Xunit;
using static Brirarel.Tests.AppSession;

namespace Brirarel.Tests
{
	/// <summary>The servers tab (issue 5) as a user works it, against the video server stand-in.</summary>
	[Collection("App")]
	public class ServersTabTests : IDisposable
	{
		private readonly AppSession _session = new AppSession();

		public void Dispose()
		{
			_session.Dispose();
		}

		private string[] AddServer(string login, string password)
		{
			return new[]
			{
				"menu " + _session.En.ServerAdd, "type editText0 Office", "type editText1 127.0.0.1",
				"type editText2 " + _session.Port, "type editText3 " + login, "type editText4 " + password, "tap button1"
			};
		}

		[Fact]
		public void AddedServerConnectsAndOpensItsViews()
		{
			var en = _session.En;
			using (var run = _session.Start())
			{
				Do(run, AddServer("root", ""));
				string screen = Await(run, en.NewView);
				Assert.Contains(en.View1, screen);

				screen = run.Command("tab 0");
				// The servers list must show, in this order and separated only by whitespace, the
				// server_on image, the title Office and the address with the session's port.
				Assert.Matches("img=server_on\\s+LinearLayout\\s+TextView #title \"Office\"\\s+TextView #serverAddress \"127.0.0.1:" + _session.Port + "\"", screen);
			}
		}

		[Fact]
		public void WrongPasswordShowsTheServersErrorText()
		{
			var en = _session.En;
			using (var run = _session.Start())
			{
				Do(run, AddServer("operator", "wrong"));
				string screen = Await(run, en.AuthenticationError);
				// After the refusal the add-server screen is still open.
				Assert.Contains("ACTIVITY AddServerActivity", screen);

				// Kept anyway; connecting it from the list gives the same refusal.
				Do(run, "dialog " + en.Yes, "item lstView 2");
				// The wait ends when the trimmed long-press hint appears. The refusal text must
				// show again and the new-view entry must not, so no connection was made.
				screen = Await(run, en.LongPress.Trim());
				Assert.Contains(en.AuthenticationError, screen);
				Assert.DoesNotContain(en.NewView, screen);
			}
		}

		[Fact]
		public void RemovingOneOfTwoServersKeepsTheOthersViewsAfterRestart()
		{
			var en = _session.En;
			using (var run = _session.Start())
			{
				run.Command("item lstView 1");
				Await(run, en.NewView);
				Do(run, "item lstView 3", "type etNewViewName Kept", "item CheckablelistView1 0", "tap button1");
				Await(run, "\"Kept\"");
				// Removing row 0 moves the connected server, which was row 1, up to row 0, which
				// the second run opens.
				string screen = Do(run, "tab 0", "longitem lstView 0", "dialog " + en.Remove, "dialog " + en.Yes);
				Assert.DoesNotContain(en.Perm, screen);
			}
			// A second Start on the same session restarts the app, so "Kept" can only appear if
			// the view was saved.
			using (var run = _session.Start())
			{
				run.Command("item lstView 0");
				Assert.Contains("\"Kept\"", Await(run, en.NewView));
			}
		}
	}
}
