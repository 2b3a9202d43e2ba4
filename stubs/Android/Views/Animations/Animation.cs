// Stand-in of Android.Views.Animations (part of the Android stand-in, see README.md): animations are
// held by their view; one set on a view plays and ends after its Duration (Animation.Play.cs).
using System;

namespace Android.Views.Animations
{
	public abstract partial class Animation : Java.Lang.Object
	{
		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; private set; }
		}

		public class AnimationStartEventArgs : EventArgs
		{
			public AnimationStartEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; private set; }
		}

		public long Duration { get; set; }
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;
		public event EventHandler<AnimationStartEventArgs> AnimationStart;
	}

	public partial class AlphaAnimation : Animation
	{
		public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
		public float FromAlpha { get; private set; }
		public float ToAlpha { get; private set; }
	}
}
