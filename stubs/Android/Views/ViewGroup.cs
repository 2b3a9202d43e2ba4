// Stand-in of Android.Views.ViewGroup and its LayoutParams (part of the Android stand-in, see
// README.md): children, lookup over the tree, hit-tested touch dispatch, and the layout pass that
// runs on the UI thread after each change of a window's tree.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Views
{
	public abstract partial class ViewGroup : View, IViewParent
	{
		protected ViewGroup(Context context) : base(context)
		{
		}

		internal readonly List<View> Children = new List<View>();

		public partial class LayoutParams : Java.Lang.Object
		{
			public const int FillParent = -1;
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public partial class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public MarginLayoutParams(LayoutParams source) : base(source)
			{
				if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
			}
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public void SetMargins(int left, int top, int right, int bottom)
			{
				LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
			}
		}

		public int ChildCount { get { return Children.Count; } }
		public View GetChildAt(int index) { return index >= 0 && index < Children.Count ? Children[index] : null; }
		public int IndexOfChild(View child) { return Children.IndexOf(child); }

		public virtual void AddView(View child) { AddView(child, -1); }
		public virtual void AddView(View child, int index)
		{
			var lp = child.LayoutParameters;
			if (lp == null || !CheckLayoutParams(lp))
				lp = lp == null ? GenerateDefaultLayoutParams() : GenerateLayoutParams(lp);
			AddView(child, index, lp);
		}
		public virtual void AddView(View child, LayoutParams @params) { AddView(child, -1, @params); }
		public virtual void AddView(View child, int index, LayoutParams @params)
		{
			if (child.Parent != null)
				throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			if (!CheckLayoutParams(@params))
				@params = GenerateLayoutParams(@params);
			child.LayoutParameters = @params;
			// An index past the end appends here, while Android throws IndexOutOfBoundsException
			// for an index above the child count.
			if (index < 0 || index > Children.Count)
				Children.Add(child);
			else
				Children.Insert(index, child);
			child.Parent = this;
			RequestLayout();
		}

		public virtual void RemoveView(View view)
		{
			if (Children.Remove(view))
			{
				view.Parent = null;
				view.Detached();
				RequestLayout();
			}
		}

		public virtual void RemoveViewAt(int index)
		{
			var v = Children[index];
			Children.RemoveAt(index);
			v.Parent = null;
			v.Detached();
			RequestLayout();
		}

		public virtual void RemoveAllViews()
		{
			var old = Children.ToList();
			Children.Clear();
			foreach (var v in old)
			{
				v.Parent = null;
				v.Detached();
			}
			RequestLayout();
		}

		protected virtual bool CheckLayoutParams(LayoutParams p) { return p != null; }
		protected virtual LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }
		protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) { return p; }

		internal override View FindViewTraversal(int id)
		{
			if (Id == id) return this;
			foreach (var c in Children.ToList())
			{
				var v = c.FindViewTraversal(id);
				if (v != null) return v;
			}
			return null;
		}

		// ---- measure helpers ---------------------------------------------------------------------
		/// <summary>Android's child measure spec: the child's wish (fixed, match or wrap) under the parent's spec.</summary>
		public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
		{
			var mode = MeasureSpec.GetMode(spec);
			int size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
			if (childDimension >= 0)
				return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
			// Under an Unspecified parent spec, a MatchParent or WrapContent child gets size 0
			// here; Android, for current target levels, passes the parent's remaining size along
			// with Unspecified.
			if (childDimension == LayoutParams.MatchParent)
				return mode == MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified) : MeasureSpec.MakeMeasureSpec(size, mode);
			return mode == MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified) : MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.AtMost);
		}

		internal static void Margins(View child, out int l, out int t, out int r, out int b)
		{
			if (child.LayoutParameters is MarginLayoutParams m) { l = m.LeftMargin; t = m.TopMargin; r = m.RightMargin; b = m.BottomMargin; }
			else { l = t = r = b = 0; }
		}

		protected void MeasureChildWithMargins(View child, int widthSpec, int widthUsed, int heightSpec, int heightUsed)
		{
			Margins(child, out int l, out int t, out int r, out int b);
			var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams();
			child.Measure(GetChildMeasureSpec(widthSpec, PaddingLeft + PaddingRight + l + r + widthUsed, lp.Width),
				GetChildMeasureSpec(heightSpec, PaddingTop + PaddingBottom + t + b + heightUsed, lp.Height));
		}

		/// <summary>A plain ViewGroup stacks its children like a FrameLayout at the top-left.</summary>
		protected override void OnMeasure(int widthSpec, int heightSpec)
		{
			int w = 0, h = 0;
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				MeasureChildWithMargins(c, widthSpec, 0, heightSpec, 0);
				Margins(c, out int l, out int t, out int r, out int b);
				w = Math.Max(w, c.MeasuredWidth + l + r);
				h = Math.Max(h, c.MeasuredHeight + t + b);
			}
			SetMeasuredDimension(Resolve(w + PaddingLeft + PaddingRight, widthSpec),
				Resolve(Math.Max(h + PaddingTop + PaddingBottom, MinimumHeight), heightSpec));
		}

		/// <summary>
		/// Android's ViewGroup leaves OnLayout abstract; here each child that is not Gone sits at
		/// padding plus its margins, at its measured size, with no gravity.
		/// </summary>
		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				Margins(c, out int l, out int t, out int r, out int b);
				int x = PaddingLeft + l, y = PaddingTop + t;
				c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
			}
		}

		// ---- touch -------------------------------------------------------------------------------
		View _touchTarget;

		public virtual bool OnInterceptTouchEvent(MotionEvent e) { return false; }

		/// <summary>Down goes to the topmost visible child under the point (child-local coordinates);
		/// the rest of the gesture follows that child; unhandled events reach this view itself.</summary>
		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (e.ActionMasked == MotionEventActions.Down)
			{
				_touchTarget = null;
				// OnInterceptTouchEvent is asked only on Down here, while Android asks again on
				// each later event while a child holds the gesture and sends that child Cancel
				// when it takes over.
				if (!OnInterceptTouchEvent(e))
					for (int i = Children.Count - 1; i >= 0; i--)
					{
						var c = Children[i];
						// Only Visible children are hit-tested here, while Android also lets an
						// Invisible child that has an animation take the touch.
						if (c.Visibility != ViewStates.Visible) continue;
						float x = e.GetX() - c.Left, y = e.GetY() - c.Top;
						if (x < 0 || y < 0 || x >= c.Width || y >= c.Height) continue;
						if (c.DispatchTouchEvent(e.Offset(c.Left, c.Top)))
						{
							_touchTarget = c;
							return true;
						}
					}
			}
			else if (_touchTarget != null)
			{
				var c = _touchTarget;
				if (e.ActionMasked == MotionEventActions.Up || e.ActionMasked == MotionEventActions.Cancel)
					_touchTarget = null;
				return c.DispatchTouchEvent(e.Offset(c.Left, c.Top));
			}
			return base.DispatchTouchEvent(e);
		}
	}

	/// <summary>The layout pass: measures each window root at its size and lays its tree out, then
	/// raises GlobalLayout on the tree's observers when a size changed.</summary>
	internal static class LayoutPass
	{
		static readonly HashSet<View> Pending = new HashSet<View>();
		static bool _posted;
		internal static bool SizeChanged;
		/// <summary>Window roots (dialogs, toasts) laid out at their own sizes: root → (width spec, height spec).</summary>
		internal static readonly System.Collections.Concurrent.ConcurrentDictionary<View, Func<Tuple<int, int>>> Roots = new System.Collections.Concurrent.ConcurrentDictionary<View, Func<Tuple<int, int>>>();

		internal static void Request(View v)
		{
			var root = v.RootView;
			bool post;
			lock (Pending)
			{
				Pending.Add(root);
				post = !_posted;
				_posted = true;
			}
			if (post)
				try { v.Post(RunPending); }
				catch (Exception) { lock (Pending) _posted = false; }
		}

		internal static void RunPending()
		{
			List<View> roots;
			lock (Pending)
			{
				roots = Pending.ToList();
				Pending.Clear();
				_posted = false;
			}
			foreach (var r in roots)
				if (r.Parent == null)
					Run(r, false);
		}

		static bool IsDecor(View root)
		{
			return root.Context is Android.App.Activity a && a.Window != null && a.Window.DecorView == root;
		}

		/// <summary>Lays out a window root; a root that is no window (a detached tree) is left alone
		/// unless forced.</summary>
		internal static void Run(View root, bool force)
		{
			int ws, hs;
			if (Roots.TryGetValue(root, out var specs)) { var s = specs(); ws = s.Item1; hs = s.Item2; }
			else if (force || IsDecor(root))
			{
				ws = View.MeasureSpec.MakeMeasureSpec(Android.Host.Platform.ScreenWidth, MeasureSpecMode.Exactly);
				hs = View.MeasureSpec.MakeMeasureSpec(Android.Host.Platform.ScreenHeight, MeasureSpecMode.Exactly);
			}
			else return;
			SizeChanged = false;
			root.Measure(ws, hs);
			root.Layout(0, 0, root.MeasuredWidth, root.MeasuredHeight);
			if (SizeChanged)
				FireGlobalLayout(root);
		}

		static void FireGlobalLayout(View v)
		{
			v.ObserverIfAny?.DispatchOnGlobalLayout();
			if (v is ViewGroup g)
				foreach (var c in g.Children.ToList())
					FireGlobalLayout(c);
		}
	}
}
