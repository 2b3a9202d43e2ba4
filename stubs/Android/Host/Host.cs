// Stand-in of the device's side of a run (part of the Android stand-in, see README.md): starts the
// app's launcher activity, runs typed commands on the UI thread and prints the screen. The Device
// program and the tests drive it (through stubs/Device's DeviceRun).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Host
{
	public static partial class Host
	{
		static readonly StringBuilder Notes = new StringBuilder();
		static Looper _ui;
		static volatile string _ended;
		static int _outsideShown;

		/// <summary>Why the run ended (process killed, last activity closed, quit), or null.</summary>
		public static string Ended { get { return _ended; } }

		/// <summary>The options menu being shown, or null.</summary>
		public static MenuModel OpenMenu { get; private set; }

		/// <summary>Starts the app: options as the Device takes them (--data DIR, --size WxH,
		/// --locale xx-YY, --app PATH of Brirarel.dll); returns the first screen.</summary>
		public static string Launch(string[] args)
		{
			var o = new Dictionary<string, string>();
			for (int i = 0; i + 1 < args.Length; i += 2) o[args[i].TrimStart('-')] = args[i + 1];
			string appPath = o.TryGetValue("app", out var p) ? p : Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "Brirarel.dll");
			var ctx = AssemblyLoadContext.GetLoadContext(typeof(Host).Assembly);
			Platform.AppAssembly = ctx.Assemblies.FirstOrDefault(a => a.GetName().Name == Path.GetFileNameWithoutExtension(appPath))
				?? ctx.LoadFromAssemblyPath(Path.GetFullPath(appPath));
			string appDir = Path.GetDirectoryName(Path.GetFullPath(appPath));
			Platform.ResourcesDir = Path.Combine(appDir, "Resources");
			Platform.DataDir = Path.GetFullPath(o.TryGetValue("data", out var d) ? d : "data");
			Directory.CreateDirectory(Platform.DataDir);
			if (o.TryGetValue("size", out var size))
			{
				var wh = size.ToLowerInvariant().Split('x');
				Platform.ScreenWidth = int.Parse(wh[0]);
				Platform.ScreenHeight = int.Parse(wh[1]);
			}
			if (o.TryGetValue("locale", out var locale)) Platform.Locale = locale;
			var manifest = XDocument.Load(Path.Combine(appDir, "Properties", "AndroidManifest.xml"));
			Platform.PackageName = (string)manifest.Root.Attribute("package");

			_ui = Looper.PrepareMainLooper();
			ActivityThread.Init();
			var main = Platform.AppAssembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true)
				?? throw new InvalidOperationException("no activity has MainLauncher = true");
			ActivityThread.StartActivity(new Intent(ActivityThread.Application, main).SetAction(Intent.ActionMain), null);
			_ui.WaitIdle(20000);
			return Screen();
		}

		/// <summary>Runs one typed command (see README.md) and returns the screen after it.</summary>
		public static string Command(string line)
		{
			var parts = (line ?? "").Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0] == "screen") return Screen();
			string name = parts[0].ToLowerInvariant();
			var args = parts.Skip(1).ToArray();
			if (name == "quit") { Quit(); return Screen(); }
			if (_ended != null) return Screen();
			if (name != "menu" && name != "wait" && name != "back") OpenMenu = null;
			string arg = args.Length > 0 ? args[0] : "";
			int.TryParse(arg, out int n);
			switch (name)
			{
				case "wait": Thread.Sleep(args.Length > 0 ? n : 1000); break;
				case "back": OnUi(Back); break;
				case "menu": OnUi(() => Menu(string.Join(" ", args))); break;
				case "tab":
					OnUi(() =>
					{
						if (ActivityThread.Top is TabActivity t && t.TabHost != null && n >= 0 && n < t.TabWidget.ChildCount) t.TabHost.CurrentTab = n;
						else Note("no tab " + arg);
					});
					break;
				case "rotate":
					OnUi(() =>
					{
						int w = Platform.ScreenWidth;
						Platform.ScreenWidth = Platform.ScreenHeight;
						Platform.ScreenHeight = w;
						ActivityThread.ConfigurationChanged();
					});
					break;
				case "start":
					var type = Platform.AppAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (t.Name == arg || t.FullName == arg));
					if (type == null) Note("no activity " + arg);
					else ActivityThread.StartActivity(new Intent(ActivityThread.Application, type), null);
					break;
				default:
					bool handled = false;
					OnUi(() => handled = Android.Host.Screen.Command(name, args));
					if (!handled) Note("not done: " + line.Trim());
					break;
			}
			_ui.WaitIdle(10000);
			return Screen();
		}

		/// <summary>The screen as text: notes (crashes, intents the app sent out), then the current
		/// activity's views, dialogs, menu and toasts.</summary>
		public static string Screen()
		{
			string text = null;
			if (_ended == null)
			{
				_ui.WaitIdle(5000);
				OnUi(() =>
				{
					var top = ActivityThread.Top;
					text = top == null ? "(no activity)" : Android.Host.Screen.Print(top);
					if (OpenMenu != null)
					{
						var sb = new StringBuilder("MENU:");
						for (int i = 0; i < OpenMenu.Size(); i++)
							if (OpenMenu.GetItem(i).IsVisible) sb.Append(" [" + OpenMenu.GetItem(i).TitleFormatted + "]");
						text += System.Environment.NewLine + sb;
					}
				});
			}
			lock (ActivityThread.Outside)
				for (; _outsideShown < ActivityThread.Outside.Count; _outsideShown++)
					Note("sent outside the app: " + ActivityThread.Outside[_outsideShown]);
			string notes;
			lock (Notes) { notes = Notes.ToString(); Notes.Clear(); }
			if (_ended != null) text = "ENDED: " + _ended;
			return notes + text;
		}

		/// <summary>Polls the screen until it shows the text; false after the timeout.</summary>
		public static bool WaitFor(string text, int timeoutMs)
		{
			var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			while (true)
			{
				var s = Screen();
				if (s.Contains(text)) return true;
				if (_ended != null || DateTime.UtcNow > end) return false;
				Thread.Sleep(100);
			}
		}

		/// <summary>Leaves the app: its activities are paused, stopped and destroyed, then the UI
		/// thread ends.</summary>
		public static void Quit()
		{
			if (_ended != null || _ui == null) return;
			OnUi(ActivityThread.DestroyAll);
			End("quit");
		}

		internal static void End(string why)
		{
			if (_ended != null) return;
			_ended = why;
			_ui?.Quit();
		}

		/// <summary>Process.KillProcess of the app's own process.</summary>
		internal static void Kill() { End("the app's process was killed"); }

		internal static void ReportCrash(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Note("CRASH: " + e.GetType().FullName + ": " + e.Message + System.Environment.NewLine + e.StackTrace);
		}

		static void Note(string line)
		{
			lock (Notes) Notes.AppendLine(line);
		}

		/// <summary>Runs an action on the UI thread and waits for it (at most 20 s).</summary>
		static void OnUi(Action action)
		{
			if (_ui == null || _ui.HasQuit) return;
			if (_ui.IsCurrentThread) { action(); return; }
			using (var done = new ManualResetEventSlim())
			{
				new Handler(_ui).Post(() => { try { action(); } finally { done.Set(); } });
				if (!done.Wait(20000) && !_ui.HasQuit) Note("the UI thread is busy (20 s)");
			}
		}

		static void Back()
		{
			if (OpenMenu != null) { OpenMenu = null; return; }
			if (Android.Host.Screen.Command("back", new string[0])) return;
			MenuTarget()?.OnBackPressed();
		}

		/// <summary>The activity keys go to: the shown tab's child inside a tab host.</summary>
		static Activity MenuTarget()
		{
			var top = ActivityThread.Top;
			return top is ActivityGroup g && g.CurrentActivity != null ? g.CurrentActivity : top;
		}

		static void Menu(string item)
		{
			var target = MenuTarget();
			if (target == null) return;
			if (OpenMenu == null)
			{
				var menu = new MenuModel();
				if (!target.OnCreateOptionsMenu(menu) || !target.OnPrepareOptionsMenu(menu) || menu.Size() == 0) { Note("no menu"); return; }
				OpenMenu = menu;
			}
			if (item.Length == 0) return;
			Android.Views.IMenuItem chosen = null;
			for (int i = 0; i < OpenMenu.Size(); i++)
				if (string.Equals(OpenMenu.GetItem(i).TitleFormatted, item, StringComparison.OrdinalIgnoreCase)) chosen = OpenMenu.GetItem(i);
			if (chosen == null && int.TryParse(item, out int n) && n >= 0 && n < OpenMenu.Size()) chosen = OpenMenu.GetItem(n);
			if (chosen == null) { Note("no menu item " + item); return; }
			OpenMenu = null;
			target.OnOptionsItemSelected(chosen);
		}
	}
}
