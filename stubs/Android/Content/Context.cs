// Stand-in of Android.Content.Context and ContextWrapper (part of the Android stand-in, see
// README.md): the app's resources, preferences, services and activity starts, all of the one run.
using System;
using Android.App;
using Android.Content.Res;

namespace Android.Content
{
	public enum FileCreationMode { Private = 0 }

	public abstract partial class Context : Java.Lang.Object
	{
		public const string PowerService = "power";
		public const string LayoutInflaterService = "layout_inflater";
		public const string WindowService = "window";

		public virtual Context ApplicationContext { get { return ActivityThread.Application; } }
		public virtual string PackageName { get { return Android.Host.Platform.PackageName; } }
		public virtual Resources Resources { get { return ActivityThread.Resources; } }

		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			return SharedPreferences.Get(name);
		}

		public virtual object GetSystemService(string name)
		{
			// Only these three names are answered in this stub and any other gives null, while the
			// public Context also returns the platform's other services by name.
			switch (name)
			{
				case PowerService: return ActivityThread.PowerManager;
				case LayoutInflaterService: return Android.Views.LayoutInflater.From(this);
				case WindowService: return ActivityThread.WindowManager;
				default: return null;
			}
		}

		public virtual void StartActivity(Intent intent)
		{
			ActivityThread.StartActivity(intent, null);
		}

		public void StartActivity(Type type)
		{
			StartActivity(new Intent(this, type));
		}

		/// <summary>Broadcasts reach no receiver here; they are recorded for the host.</summary>
		public virtual void SendBroadcast(Intent intent)
		{
			ActivityThread.RecordOutside("broadcast", intent);
		}
	}

	public partial class ContextWrapper : Context
	{
		public ContextWrapper(Context @base) { BaseContext = @base; }

		public Context BaseContext { get; private set; }

		public override Context ApplicationContext { get { return BaseContext != null ? BaseContext.ApplicationContext : base.ApplicationContext; } }
		public override void StartActivity(Intent intent)
		{
			if (BaseContext != null) BaseContext.StartActivity(intent); else base.StartActivity(intent);
		}
	}
}
