// Stand-in of Android.Views.Window, Display and IWindowManager (part of the Android stand-in, see
// README.md): an activity's window holds its view tree (DecorView, laid out at the screen size)
// and records the flags the app sets; the display is the device's screen.
using Android.Content;

namespace Android.Views
{
	public partial class Window : Java.Lang.Object
	{
		View _decor;

		public Window(Context context) { Context = context; }

		public Context Context { get; private set; }

		/// <summary>The root of the window's views: a FrameLayout holding the content view.</summary>
		public View DecorView { get { return _decor ?? (_decor = new Android.Widget.FrameLayout(Context)); } }

		public WindowManagerFlags Flags { get; private set; }
		public SoftInput SoftInputMode { get; private set; }
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { Flags = (Flags & ~mask) | (flags & mask); }
		public void SetSoftInputMode(SoftInput mode) { SoftInputMode = mode; }

		public View FindViewById(int id) { return DecorView.FindViewById(id); }

		public void SetContentView(View view)
		{
			var decor = (ViewGroup)DecorView;
			decor.RemoveAllViews();
			decor.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
		}
	}

	public partial class Display : Java.Lang.Object
	{
		public int Width { get { return Android.Host.Platform.ScreenWidth; } }
		public int Height { get { return Android.Host.Platform.ScreenHeight; } }
	}

	public partial interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	internal sealed partial class WindowManagerImpl : Java.Lang.Object, IWindowManager
	{
		readonly Display _display = new Display();
		public Display DefaultDisplay { get { return _display; } }
	}
}
