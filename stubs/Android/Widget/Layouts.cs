// Stand-in of Android.Widget's layouts (part of the Android stand-in, see README.md): LinearLayout
// (orientation, weights, gravity, margins), FrameLayout (stacking by layout gravity),
// RelativeLayout (margins).
using System;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }

	internal static class GravityMath
	{
		/// <summary>Offset of a box of size <paramref name="size"/> in <paramref name="room"/>: 0, centred or at the end.</summary>
		internal static int Place(GravityFlags g, bool horizontal, int room, int size)
		{
			int axis = horizontal ? (int)g & 7 : (int)g & 112;
			if (horizontal ? (axis & 1) != 0 && (axis & 6) == 0 : axis == 16) return (room - size) / 2;
			if (horizontal ? axis == 5 : axis == 80) return room - size;
			return 0;
		}
	}

	public partial class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }

		public new partial class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source)
			{
				if (source is LayoutParams l) { Weight = l.Weight; Gravity = l.Gravity; }
				else if (source is FrameLayout.LayoutParams f) Gravity = f.Gravity;
			}
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
		}

		Orientation _orientation = Orientation.Horizontal;
		public Orientation Orientation { get { return _orientation; } set { _orientation = value; RequestLayout(); } }
		public GravityFlags Gravity { get; private set; } = GravityFlags.Left | GravityFlags.Top;
		public void SetGravity(GravityFlags gravity) { Gravity = gravity; RequestLayout(); }

		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p is LayoutParams; }
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
		{
			return _orientation == Orientation.Horizontal ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
				: new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
		}
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return new LayoutParams(p); }

		static LayoutParams Lp(View c) { return c.LayoutParameters as LayoutParams ?? new LayoutParams(c.LayoutParameters ?? new ViewGroup.LayoutParams(-2, -2)); }

		static int Main(bool vertical, int w, int h) { return vertical ? h : w; }

		/// <summary>Lines the children up along the orientation; the room left after the children
		/// without weight is shared by weight.</summary>
		protected override void OnMeasure(int widthSpec, int heightSpec)
		{
			// Unlike Android's LinearLayout, this stub has no dividers, no WeightSum, no baseline
			// alignment and no measuring by the largest child, so each weighted share is always
			// divided by the sum of the children's weights.
			bool v = _orientation == Orientation.Vertical;
			int mainSpec = v ? heightSpec : widthSpec, crossSpec = v ? widthSpec : heightSpec;
			int mainPad = v ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight;
			int crossPad = v ? PaddingLeft + PaddingRight : PaddingTop + PaddingBottom;
			var kids = Children.Where(c => c.Visibility != ViewStates.Gone).ToList();
			float totalWeight = kids.Sum(c => Lp(c).Weight);
			int total = 0, cross = 0;
			foreach (var c in kids)
			{
				var lp = Lp(c);
				Margins(c, out int l, out int t, out int r, out int b);
				int mainMargins = v ? t + b : l + r;
				if (lp.Weight > 0 && Main(v, lp.Width, lp.Height) == 0 && View.MeasureSpec.GetMode(mainSpec) == MeasureSpecMode.Exactly)
				{
					total += mainMargins;
					continue;
				}
				int used = totalWeight == 0 ? total : 0;
				if (v) MeasureChildWithMargins(c, widthSpec, 0, heightSpec, used);
				else MeasureChildWithMargins(c, widthSpec, used, heightSpec, 0);
				total += Main(v, c.MeasuredWidth, c.MeasuredHeight) + mainMargins;
			}
			int mainSize = View.Resolve(total + mainPad, mainSpec);
			if (totalWeight > 0)
			{
				float weightSum = totalWeight;
				int remaining = mainSize - mainPad - total;
				total = 0;
				foreach (var c in kids)
				{
					var lp = Lp(c);
					Margins(c, out int l, out int t, out int r, out int b);
					int mainMargins = v ? t + b : l + r;
					if (lp.Weight > 0)
					{
						bool fresh = Main(v, lp.Width, lp.Height) == 0 && View.MeasureSpec.GetMode(mainSpec) == MeasureSpecMode.Exactly;
						int share = (int)(remaining * lp.Weight / weightSum);
						remaining -= share;
						weightSum -= lp.Weight;
						int size = Math.Max(0, (fresh ? 0 : Main(v, c.MeasuredWidth, c.MeasuredHeight)) + share);
						int exact = View.MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly);
						int crossChild = GetChildMeasureSpec(crossSpec, crossPad + (v ? l + r : t + b), v ? lp.Width : lp.Height);
						if (v) c.Measure(crossChild, exact); else c.Measure(exact, crossChild);
					}
					total += Main(v, c.MeasuredWidth, c.MeasuredHeight) + mainMargins;
				}
				if (View.MeasureSpec.GetMode(mainSpec) != MeasureSpecMode.Exactly)
					mainSize = View.Resolve(total + mainPad, mainSpec);
			}
			foreach (var c in kids)
			{
				Margins(c, out int l, out int t, out int r, out int b);
				cross = Math.Max(cross, (v ? c.MeasuredWidth + l + r : c.MeasuredHeight + t + b));
			}
			// Only a horizontal layout's MinimumHeight is applied here, and the main-axis size is
			// resolved with no minimum at all. Android's LinearLayout applies its suggested
			// minimum width and height on both axes, and these also count the background's size.
			int crossSize = View.Resolve(Math.Max(cross + crossPad, v ? 0 : MinimumHeight), crossSpec);
			// children matching a cross size that was not known before get it now
			if (View.MeasureSpec.GetMode(crossSpec) != MeasureSpecMode.Exactly)
				foreach (var c in kids)
				{
					var lp = Lp(c);
					if ((v ? lp.Width : lp.Height) != ViewGroup.LayoutParams.MatchParent) continue;
					Margins(c, out int l, out int t, out int r, out int b);
					int exact = View.MeasureSpec.MakeMeasureSpec(crossSize - crossPad - (v ? l + r : t + b), MeasureSpecMode.Exactly);
					int m = View.MeasureSpec.MakeMeasureSpec(Main(v, c.MeasuredWidth, c.MeasuredHeight), MeasureSpecMode.Exactly);
					if (v) c.Measure(exact, m); else c.Measure(m, exact);
				}
			SetMeasuredDimension(v ? crossSize : mainSize, v ? mainSize : crossSize);
			_contentLength = total;
		}

		int _contentLength;

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			bool v = _orientation == Orientation.Vertical;
			int w = right - left, h = bottom - top;
			int innerW = w - PaddingLeft - PaddingRight, innerH = h - PaddingTop - PaddingBottom;
			int pos = v ? PaddingTop + GravityMath.Place(Gravity, false, innerH, _contentLength)
				: PaddingLeft + GravityMath.Place(Gravity, true, innerW, _contentLength);
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				var lp = Lp(c);
				Margins(c, out int l, out int t, out int r, out int b);
				var g = (int)lp.Gravity == -1 ? Gravity : lp.Gravity;
				int cw = c.MeasuredWidth, ch = c.MeasuredHeight;
				if (v)
				{
					// A centred child here is shifted from the centre by half its left margin
					// minus half its right one. Android centres it in the whole inner space and
					// then adds the full left margin and subtracts the full right one, so unequal
					// margins place it differently. FrameLayout below shares this difference.
					int x = PaddingLeft + l + GravityMath.Place(g, true, innerW - l - r, cw);
					pos += t;
					c.Layout(x, pos, x + cw, pos + ch);
					pos += ch + b;
				}
				else
				{
					int y = PaddingTop + t + GravityMath.Place(g, false, innerH - t - b, ch);
					pos += l;
					c.Layout(pos, y, pos + cw, y + ch);
					pos += cw + r;
				}
			}
		}
	}

	public partial class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }

		public new partial class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source)
			{
				if (source is LayoutParams f) Gravity = f.Gravity;
				else if (source is LinearLayout.LayoutParams l && (int)l.Gravity != -1) Gravity = l.Gravity;
			}
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
		}

		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p is LayoutParams; }
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent); }
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return new LayoutParams(p); }

		protected override void OnMeasure(int widthSpec, int heightSpec)
		{
			base.OnMeasure(widthSpec, heightSpec);
			// children matching a size that was not known before get it now
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				var lp = c.LayoutParameters;
				bool mw = lp.Width == ViewGroup.LayoutParams.MatchParent && c.MeasuredWidth != MeasuredWidth - PaddingLeft - PaddingRight;
				bool mh = lp.Height == ViewGroup.LayoutParams.MatchParent && c.MeasuredHeight != MeasuredHeight - PaddingTop - PaddingBottom;
				if (!mw && !mh) continue;
				var exactW = View.MeasureSpec.MakeMeasureSpec(MeasuredWidth, MeasureSpecMode.Exactly);
				var exactH = View.MeasureSpec.MakeMeasureSpec(MeasuredHeight, MeasureSpecMode.Exactly);
				MeasureChildWithMargins(c, exactW, 0, exactH, 0);
			}
		}

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			int innerW = right - left - PaddingLeft - PaddingRight, innerH = bottom - top - PaddingTop - PaddingBottom;
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				Margins(c, out int l, out int t, out int r, out int b);
				var g = (c.LayoutParameters as LayoutParams)?.Gravity ?? (GravityFlags)(-1);
				if ((int)g == -1) g = GravityFlags.Top | GravityFlags.Left;
				int x = PaddingLeft + l + GravityMath.Place(g, true, innerW - l - r, c.MeasuredWidth);
				int y = PaddingTop + t + GravityMath.Place(g, false, innerH - t - b, c.MeasuredHeight);
				c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
			}
		}
	}

	public partial class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }

		public new partial class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
		}

		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p is LayoutParams; }
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent); }
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return new LayoutParams(p); }

		/// <summary>Children measured as in a frame; match_parent children take the layout's size.</summary>
		protected override void OnMeasure(int widthSpec, int heightSpec)
		{
			base.OnMeasure(widthSpec, heightSpec);
			int w = MeasuredWidth, h = MeasuredHeight;
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				var lp = c.LayoutParameters;
				if (lp.Width != ViewGroup.LayoutParams.MatchParent && lp.Height != ViewGroup.LayoutParams.MatchParent) continue;
				MeasureChildWithMargins(c, View.MeasureSpec.MakeMeasureSpec(w, MeasureSpecMode.Exactly), 0, View.MeasureSpec.MakeMeasureSpec(h, MeasureSpecMode.Exactly), 0);
			}
		}

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				var lp = c.LayoutParameters as LayoutParams ?? new LayoutParams(c.LayoutParameters);
				// Every child goes to the top-left corner, inside padding and margins, because
				// these LayoutParams hold no rules. Android's RelativeLayout places children by
				// rules such as aligning to the parent or sitting below a sibling.
				int x = PaddingLeft + lp.LeftMargin, y = PaddingTop + lp.TopMargin;
				c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
			}
		}
	}
}
