// Stand-in of Android.Views.View (part of the Android stand-in, see README.md): the view tree node
// with id, parent, layout params, visibility, the measure/layout pass, clicks and touch dispatch.
// Drawing (DrawingCache, OnDraw/Invalidate) lives in View.Drawing.cs.
using System;
using Android.Content;

namespace Android.Views
{
	public partial interface IViewParent
	{
	}

	public partial class View : Java.Lang.Object
	{
		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; private set; }
		public Android.Content.Res.Resources Resources { get { return Context.Resources; } }
		public virtual int Id { get; set; } = -1;
		public IViewParent Parent { get; internal set; }
		public View RootView { get { var v = this; while (v.Parent is View p) v = p; return v; } }

		// ---- state -----------------------------------------------------------------------------
		ViewStates _visibility = ViewStates.Visible;
		public virtual ViewStates Visibility
		{
			get { return _visibility; }
			set { if (_visibility != value) { _visibility = value; RequestLayout(); } }
		}
		public virtual bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public bool Focusable { get; set; }
		public virtual bool Selected { get; set; }
		public bool Pressed { get; set; }
		public string ContentDescription { get; set; }
		/// <summary>
		/// A parentless visible view counts as shown here, unlike Android, whose IsShown gives
		/// false for a view that is not attached to a window.
		/// </summary>
		public bool IsShown { get { for (View v = this; v != null; v = v.Parent as View) if (v.Visibility != ViewStates.Visible) return false; return true; } }

		/// <summary>The drawable resource last given as background (printed by the host).</summary>
		public int BackgroundResourceId { get; private set; }
		public Android.Graphics.Color? BackgroundColorValue { get; private set; }
		Android.Graphics.Drawables.Drawable _background;
		public Android.Graphics.Drawables.Drawable Background
		{
			// A resource id that is not found leaves Background null here, while Android's
			// SetBackgroundResource already throws Resources.NotFoundException.
			get { if (_background == null && BackgroundResourceId != 0) try { _background = Resources.GetDrawable(BackgroundResourceId); } catch (Android.Content.Res.Resources.NotFoundException) { } return _background; }
		}
		public void SetBackgroundResource(int resId) { BackgroundResourceId = resId; _background = null; BackgroundColorValue = null; }
		/// <summary>
		/// Background then stays null here because the color is kept apart; Android's Background
		/// returns a ColorDrawable after SetBackgroundColor.
		/// </summary>
		public void SetBackgroundColor(Android.Graphics.Color color) { BackgroundColorValue = color; BackgroundResourceId = 0; _background = null; }

		// ---- padding, layout params, geometry --------------------------------------------------
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public void SetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
			RequestLayout();
		}

		ViewGroup.LayoutParams _layoutParams;
		public virtual ViewGroup.LayoutParams LayoutParameters
		{
			get { return _layoutParams; }
			set { _layoutParams = value; RequestLayout(); }
		}

		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Right { get; private set; }
		public int Bottom { get; private set; }
		public int Width { get { return Right - Left; } }
		public int Height { get { return Bottom - Top; } }
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public int MinimumHeight { get; set; }

		public static class MeasureSpec
		{
			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) { return (Math.Max(0, size) & 0x3fffffff) | (int)mode; }
			public static int GetSize(int spec) { return spec & 0x3fffffff; }
			public static MeasureSpecMode GetMode(int spec) { return (MeasureSpecMode)(spec & unchecked((int)0xc0000000)); }
		}

		/// <summary>
		/// Android throws IllegalStateException when OnMeasure does not call SetMeasuredDimension,
		/// but there is no such check here.
		/// </summary>
		public void Measure(int widthMeasureSpec, int heightMeasureSpec)
		{
			OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
		{
			MeasuredWidth = measuredWidth;
			MeasuredHeight = measuredHeight;
		}

		/// <summary>Size of the content without padding: text or drawable size, 0 for a plain view.</summary>
		internal virtual void MeasureContent(int widthSpec, int heightSpec, out int w, out int h)
		{
			w = 0; h = 0;
		}

		/// <summary>
		/// A view whose content measures 0 gets only its padding under AtMost here, while Android's
		/// default OnMeasure takes the whole spec size for AtMost as for Exactly.
		/// </summary>
		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			MeasureContent(widthMeasureSpec, heightMeasureSpec, out int w, out int h);
			SetMeasuredDimension(Resolve(w + PaddingLeft + PaddingRight, widthMeasureSpec),
				Resolve(Math.Max(h + PaddingTop + PaddingBottom, MinimumHeight), heightMeasureSpec));
		}

		internal static int Resolve(int size, int spec)
		{
			switch (MeasureSpec.GetMode(spec))
			{
				case MeasureSpecMode.Exactly: return MeasureSpec.GetSize(spec);
				case MeasureSpecMode.AtMost: return Math.Min(size, MeasureSpec.GetSize(spec));
				default: return size;
			}
		}

		public void Layout(int l, int t, int r, int b)
		{
			bool changed = l != Left || t != Top || r != Right || b != Bottom;
			bool sized = r - l != Width || b - t != Height;
			int oldW = Width, oldH = Height;
			Left = l; Top = t; Right = r; Bottom = b;
			if (sized)
			{
				LayoutPass.SizeChanged = true;
				OnSizeChanged(r - l, b - t, oldW, oldH);
			}
			OnLayout(changed, l, t, r, b);
		}

		/// <summary>The view left its window: a SurfaceView loses its surface (and gets a new one
		/// when laid out again).</summary>
		internal void Detached()
		{
			if (this is SurfaceView sv)
			{
				sv.SurfaceGone();
				Left = Top = Right = Bottom = 0;
			}
			if (this is ViewGroup g)
				foreach (var c in g.Children)
					c.Detached();
		}

		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
		}

		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
		}

		/// <summary>Asks for a layout pass of the window this view is in (run on the UI thread).</summary>
		public virtual void RequestLayout()
		{
			LayoutPass.Request(this);
		}

		public void GetLocationOnScreen(int[] location)
		{
			int x = 0, y = 0;
			for (View v = this; v != null; v = v.Parent as View)
			{
				x += v.Left;
				y += v.Top;
			}
			location[0] = x;
			location[1] = y;
		}

		ViewTreeObserver _observer;
		public ViewTreeObserver ViewTreeObserver { get { return _observer ?? (_observer = new ViewTreeObserver()); } }
		internal ViewTreeObserver ObserverIfAny { get { return _observer; } }

		// ---- lookup ------------------------------------------------------------------------------
		public View FindViewById(int id)
		{
			return FindViewTraversal(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindViewTraversal(id);
		}

		internal virtual View FindViewTraversal(int id)
		{
			return Id == id ? this : null;
		}

		// ---- posting -----------------------------------------------------------------------------
		Android.OS.Handler _handler;
		/// <summary>
		/// This is always a main-looper handler here, even for a detached view, while Android's
		/// Handler is null until the view is attached.
		/// </summary>
		public Android.OS.Handler Handler { get { return _handler ?? (_handler = new Android.OS.Handler(Android.OS.Looper.MainLooper)); } }
		public bool Post(Action action) { return Handler.Post(action); }

		// ---- clicks ------------------------------------------------------------------------------
		public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }

		EventHandler _click;
		IOnTouchListener _touchListener;

		public event EventHandler Click { add { _click += value; Clickable = true; } remove { _click -= value; } }
		public void SetOnTouchListener(IOnTouchListener l) { _touchListener = l; }

		public virtual bool PerformClick()
		{
			if (_click == null)
				return false;
			_click(this, EventArgs.Empty);
			return true;
		}

		// ---- touch -------------------------------------------------------------------------------
		/// <summary>Touch listener, then OnTouchEvent (a click on Up for clickable views).</summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (Enabled && _touchListener != null && _touchListener.OnTouch(this, e))
				return true;
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			if (!Clickable)
				return false;
			if (!Enabled)
				return true; // a disabled clickable view still takes the touch, as on Android
			// Move is ignored here, so a finger dragged off the view still clicks on Up; Android
			// drops Pressed once the pointer leaves the bounds.
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down: Pressed = true; break;
				case MotionEventActions.Up:
					if (Pressed)
					{
						Pressed = false;
						PerformClick();
					}
					break;
				case MotionEventActions.Cancel: Pressed = false; break;
			}
			return true;
		}

		// ---- animation: one set here plays (Animations/Animation.Play.cs) --------------------------
		Android.Views.Animations.Animation _animation;
		public Android.Views.Animations.Animation Animation { get { return _animation; } set { _animation = value; value?.Play(); } }
	}

	public enum MeasureSpecMode
	{
		Unspecified = 0,
		Exactly = 1 << 30,
		AtMost = unchecked((int)0x80000000),
	}
}
