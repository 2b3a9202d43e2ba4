/*
 * A slider manipulator whose track point stays horizontally centred and whose background stacks a
 * zoom-in button, a stretched image and a zoom-out button. Button presses reach listeners through
 * ZoomBtnClick, with true for zoom in and false for zoom out. The base always receives false for
 * diagonal support.
 */
using System;
using System.Drawing;
using Android.Content;
using Android.Views;
using Android.Widget;
using Brirarel.UIControls;

namespace Brirarel.UIControls.Manipulators
{
	public class SliderPoint : TrackPoint
	{		
		#region Constructors

		public SliderPoint(Context c, ManipulatorViewParams viewParams)
			: base(c, viewParams)
		{
		}

		#endregion

		#region Protected Methods

		protected override int GetLocationX(Point offset)
		{
			// Offset is ignored. Example: parent width 100 and point width 40 give left 60, so X
			// is 30. Parent must be a Manipulator, or the cast yields null and the access throws.
			int left =  (Parent as Manipulator).LayoutParameters.Width - LayoutParameters.Width;
			return left / 2;
		}

		#endregion
	}

	public class Slider : Manipulator
	{
		#region Public Events

		public event Action<bool> ZoomBtnClick;

		#endregion

		#region Constructors

		public Slider(Context c, Size displaySize, bool stepParams)
			: base(c, new SliderViewParams(displaySize), stepParams, false)
		{
		}

		#endregion

		#region Public Methods

		public override void UpdateSize(Size displaySize)
		{
			UpdateViewParams(new SliderViewParams(displaySize));
		}

		#endregion 

		#region Creation Support Methods

		protected override TrackPoint CreateTrackPoint(Context c, ManipulatorViewParams viewParams)
		{
			return new SliderPoint(c, viewParams);
		}

		protected override View CreateBackgroundView(Context c, ManipulatorViewParams viewParams)
		{
			var zoomInBtn = CreateZoomBtn(c, true);
			var zoomOutBtn = CreateZoomBtn(c, false);

			var image = CreateImageView(c, viewParams.BackgroundViewImgId);

			var viewLayout = new LinearLayout(c)
			{
				LayoutParameters = viewParams.BackgroundLayoutParams as RelativeLayout.LayoutParams,
				Orientation = Orientation.Vertical
			};

			viewLayout.AddView(zoomInBtn);
			viewLayout.AddView(image);
			viewLayout.AddView(zoomOutBtn);

			return viewLayout;
		}

		private ImageButton CreateZoomBtn(Context c, bool isZoomInBtn)
		{
			// 32 dp converted to pixels for the screen density, so the buttons keep one physical
			// height.
			var height = Android.Util.TypedValue.ApplyDimension(
				Android.Util.ComplexUnitType.Dip, 32, this.Resources.DisplayMetrics);

			var btn = new ImageButton(c)
			{
				LayoutParameters = new LinearLayout.LayoutParams(
					LinearLayout.LayoutParams.MatchParent, (int) height, 1)
			};

			btn.SetBackgroundColor(Android.Graphics.Color.Transparent);
			btn.SetImageResource(isZoomInBtn ? 
				Resource.Drawable.ZoomIn : 
				Resource.Drawable.ZoomOut);

			// The lambda captures isZoomInBtn, so each button reports its own direction.
			btn.Click += (s, e) => RaiseZoomBtnClick(isZoomInBtn);

			return btn;
		}

		private ImageView CreateImageView(Context c, int imgId)
		{
			// Height 0 with weight 15 against the buttons' weight 1 splits spare height 15:1:1;
			// for example, 170 spare pixels give the image 150.
			var image = new ImageView(c)
			{
				LayoutParameters = new LinearLayout.LayoutParams(
					LinearLayout.LayoutParams.MatchParent, 0, 15)
			};

			image.SetImageResource(imgId);
			// FitXy stretches the image to the view, ignoring its aspect ratio.
			image.SetScaleType(ImageView.ScaleType.FitXy);

			return image;
		}

		private void RaiseZoomBtnClick(bool isZoomIn)
		{
			// Copying to a local keeps the check and the call on the same delegate if a handler
			// unsubscribes in between.
			var h = ZoomBtnClick;
			if (h != null)
				h(isZoomIn);
		}

		#endregion 
	}
}
