// Stand-in of the Android activity manager (part of the Android stand-in, see README.md): the
// back stack of one run, and every lifecycle step, all on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using S = Android.App.Activity.LifeState;

namespace Android.App
{
	internal static partial class ActivityThread
	{
		internal static Application Application;
		internal static Android.Content.Res.Resources Resources;
		internal static PowerManager PowerManager;
		internal static IWindowManager WindowManager;
		/// <summary>The back stack, bottom first.</summary>
		internal static readonly List<Activity> Stack = new List<Activity>();
		/// <summary>Intents no activity of the app answers (mail, broadcasts), for the host to show.</summary>
		internal static readonly List<string> Outside = new List<string>();

		internal static void Init()
		{
			Application = new Application();
			Resources = new Android.Content.Res.Resources();
			PowerManager = new PowerManager();
			WindowManager = new WindowManagerImpl();
		}

		internal static Activity Top { get { return Stack.Count > 0 ? Stack[Stack.Count - 1] : null; } }

		static void Post(Action a) { new Handler(Looper.MainLooper).Post(a); }

		internal static void RecordOutside(string what, Intent intent)
		{
			lock (Outside) Outside.Add(what + ": " + intent);
		}

		internal static Type TypeOf(Intent intent)
		{
			var c = intent?.Component;
			if (c == null) return null;
			return c.Type ?? Android.Host.Platform.AppAssembly?.GetTypes().FirstOrDefault(t => t.FullName == c.ClassName && typeof(Activity).IsAssignableFrom(t));
		}

		/// <summary>Starts the intent's activity after the current UI work (as a device does).</summary>
		internal static void StartActivity(Intent intent, Activity from)
		{
			var type = TypeOf(intent);
			if (type == null) { RecordOutside("activity", intent); return; }
			Post(() => Launch(type, new Intent(intent)));
		}

		internal static Activity Create(Type type, Intent intent, Activity parent)
		{
			var a = (Activity)Activator.CreateInstance(type);
			a.Intent = intent;
			a.Parent = parent;
			return a;
		}

		static void Launch(Type type, Intent intent)
		{
			var prev = Top;
			if (prev != null) MoveTo(prev, S.Started);
			var a = Create(type, intent, null);
			Stack.Add(a);
			MoveTo(a, S.Resumed);
			if (prev == null) return;
			MoveTo(prev, S.Created);
			if (prev.IsFinishing || prev.Info.NoHistory || (prev.Intent.Flags & ActivityFlags.NoHistory) != 0)
			{
				Stack.Remove(prev);
				MoveTo(prev, S.Destroyed);
			}
		}

		internal static void Finish(Activity a)
		{
			Post(() =>
			{
				int i = Stack.IndexOf(a);
				if (i < 0) return;
				bool top = i == Stack.Count - 1;
				MoveTo(a, S.Started);
				Stack.RemoveAt(i);
				if (top && Top != null) MoveTo(Top, S.Resumed);
				MoveTo(a, S.Destroyed);
				if (Stack.Count == 0) Android.Host.Host.End("the app closed its last activity");
			});
		}

		/// <summary>Steps an activity through the lifecycle to a state, one callback at a time; a
		/// finishing activity is not started again.</summary>
		internal static void MoveTo(Activity a, S target)
		{
			while (a.State != target && a.State != S.Destroyed)
			{
				var s = a.State;
				if (target > s)
				{
					if (a.IsFinishing && s != S.Initial) return;
					switch (s)
					{
						case S.Initial: a.State = S.Created; a.PerformCreate(); break;
						case S.Created:
							a.State = S.Started;
							if (a.WasStopped) a.PerformRestart();
							a.PerformStart();
							if (!a.WasStopped) a.PerformRestore();
							break;
						default: a.State = S.Resumed; a.PerformResume(); break;
					}
				}
				else
					switch (s)
					{
						case S.Resumed: a.State = S.Started; a.PerformPause(); break;
						case S.Started: a.State = S.Created; a.WasStopped = true; a.PerformStop(); break;
						case S.Created: a.State = S.Destroyed; a.PerformDestroy(); break;
						default: a.State = S.Destroyed; break;
					}
			}
		}

		/// <summary>The screen turned: an activity that declares orientation changes hears of it,
		/// any other is made again with its intent (as a device does).</summary>
		internal static void ConfigurationChanged()
		{
			var a = Top;
			if (a == null) return;
			var config = Android.Content.Res.Configuration.Current();
			if ((a.Info.ConfigurationChanges & (ConfigChanges.Orientation | ConfigChanges.ScreenSize)) != 0)
			{
				a.OnConfigurationChanged(config);
				if (a is ActivityGroup g && g.CurrentActivity != null) g.CurrentActivity.OnConfigurationChanged(config);
			}
			else
			{
				var state = new Bundle();
				MoveTo(a, S.Started);
				a.PerformSave(state);
				MoveTo(a, S.Destroyed);
				var b = Create(a.GetType(), a.Intent, null);
				b.SavedState = state;
				Stack[Stack.IndexOf(a)] = b;
				MoveTo(b, S.Resumed);
				a = b;
			}
			a.Window.DecorView.RequestLayout();
		}

		/// <summary>Ends the run's activities top-down (pause, stop, destroy).</summary>
		internal static void DestroyAll()
		{
			for (int i = Stack.Count - 1; i >= 0; i--)
				MoveTo(Stack[i], S.Destroyed);
			Stack.Clear();
		}
	}
}
