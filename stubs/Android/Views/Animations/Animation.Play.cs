// Stand-in of Android.Views.Animations (part of the Android stand-in, see README.md): an animation
// set on a view plays from then, as from the view's first frame, and ends after its Duration on
// the UI thread (TouchView's fading marker removes itself at the end).
namespace Android.Views.Animations
{
	public abstract partial class Animation
	{
		internal void Play()
		{
			AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
			new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(
				() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this)), Duration);
		}
	}
}
