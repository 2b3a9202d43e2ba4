// Stand-in of Android.App.Activity (part of the Android stand-in, see README.md): lifecycle
// callbacks driven by ActivityThread on the UI thread, content view in the window, menus and Back.
using System;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public partial class Activity : ContextThemeWrapper
	{
		/// <summary>Lifecycle state; Created means created or stopped (not started).</summary>
		internal enum LifeState { Destroyed = -1, Initial = 0, Created = 1, Started = 2, Resumed = 3 }

		internal LifeState State = LifeState.Initial;
		internal bool WasStopped;
		Window _window;

		public Activity() : base(null, 0) { }

		public Intent Intent { get; set; }
		public Activity Parent { get; internal set; }
		public bool IsFinishing { get; private set; }
		public bool IsDestroyed { get { return State == LifeState.Destroyed; } }
		public Window Window { get { return _window ?? (_window = new Window(this)); } }
		public IWindowManager WindowManager { get { return ActivityThread.WindowManager; } }
		public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }
		public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
		/// <summary>The theme given by SetTheme (0 if none).</summary>
		public int ThemeId { get; private set; }
		public void SetTheme(int resid) { ThemeId = resid; }
		/// <summary>The window's title.</summary>
		public string Title { get; set; }

		internal ActivityAttribute Info { get { return GetType().GetCustomAttribute<ActivityAttribute>(false) ?? new ActivityAttribute(); } }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		public virtual void OnConfigurationChanged(Configuration newConfig) { }
		public virtual void OnContentChanged() { }

		/// <summary>State kept across a re-creation (rotation); null on a first start.</summary>
		internal Bundle SavedState;
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
		internal void PerformSave(Bundle outState) { OnSaveInstanceState(outState); }
		internal void PerformRestore() { if (SavedState != null) OnRestoreInstanceState(SavedState); }

		internal void PerformCreate() { OnCreate(SavedState); }
		internal void PerformStart() { OnStart(); }
		internal void PerformRestart() { OnRestart(); }
		internal void PerformResume() { OnResume(); }
		internal void PerformPause() { OnPause(); }
		internal void PerformStop() { OnStop(); }
		internal void PerformDestroy() { OnDestroy(); }

		/// <summary>Back: finishes the activity unless overridden.</summary>
		public virtual void OnBackPressed() { Finish(); }

		// An embedded (tab) activity without its own menu uses its parent's, as on a device.
		public virtual bool OnCreateOptionsMenu(IMenu menu) { return Parent == null || Parent.OnCreateOptionsMenu(menu); }
		public virtual bool OnPrepareOptionsMenu(IMenu menu) { return Parent == null || Parent.OnPrepareOptionsMenu(menu); }
		public virtual bool OnOptionsItemSelected(IMenuItem item) { return Parent != null && Parent.OnOptionsItemSelected(item); }

		/// <summary>Closes the activity; an embedded one asks its parent (FinishFromChild), whose
		/// default is to finish itself.</summary>
		public virtual void Finish()
		{
			if (Parent != null) { Parent.FinishFromChild(this); return; }
			if (IsFinishing) return;
			IsFinishing = true;
			ActivityThread.Finish(this);
		}

		public virtual void FinishFromChild(Activity child) { Finish(); }

		public void SetContentView(int layoutResId)
		{
			SetContentView(LayoutInflater.From(this).Inflate(layoutResId, null));
		}

		public virtual void SetContentView(View view)
		{
			Window.SetContentView(view);
			OnContentChanged();
		}

		public View FindViewById(int id) { return Window.FindViewById(id); }
		public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }

		/// <summary>Runs at once on the UI thread, else posts to it.</summary>
		public void RunOnUiThread(Action action)
		{
			if (Looper.MainLooper.IsCurrentThread) action();
			else new Handler(Looper.MainLooper).Post(action);
		}

		public override void StartActivity(Intent intent)
		{
			ActivityThread.StartActivity(intent, this);
		}

		public override string ToString() { return GetType().Name; }
	}
}
