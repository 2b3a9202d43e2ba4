using System;
using System.Drawing;
using Android.Content;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Common.Util;
using Brirarel.UIControls.Additional;
using Brirarel.Util;

namespace Brirarel.UIControls.Containers
{
	/// <summary>
	/// Base of the views that draw one stream. Touches go to the zoom controller when there is one;
	/// a short tap without a second finger or a drag raises OnClick.
	/// </summary>
	public abstract class Visualizer : FrameLayout
	{
		// A tap is released within this time and moves less than this distance.
		private const long ClickMaxDurationMs = 500;
		private const float ClickMaxOffsetPx = 20;

		public Action<OutputFrameInfo> FrameDrawn;
		public Action OnClick;
		public Action NotEnoughReourcesForDecoding;

		private bool _clickStarted;
		private float _downX;
		private float _downY;

		/// <summary>
		/// Null when the visualizer does not zoom.
		/// </summary>
		protected ZoomController ZoomingController { get; set; }

		protected bool PortraitOrientation { get; set; }

		protected Visualizer(Context c) : base(c)
		{
			LayoutParameters = new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
		}

		public abstract void ProcessIndependentRawFrame(RawFrame rawFrame, bool needToTransform);

		public abstract string GetDecoderStatistics();

		/// <summary>
		/// Forgets a touch in progress; with releaseResources the touch listener is dropped too.
		/// </summary>
		public virtual void Clear(bool releaseResources)
		{
			_clickStarted = false;
			if (releaseResources)
				SetTouchListener(null);
		}

		/// <summary>
		/// Independent frames are handed over one by one; a visualizer that pulls its frames from
		/// the source itself overrides this.
		/// </summary>
		public virtual void SetRawFrameDataSource(IRawFrameProvider dataSource)
		{
		}

		public virtual void UpdateVisualizerSize(Size size)
		{
			PortraitOrientation = size.Height > size.Width;
		}

		/// <summary>
		/// Only a visualizer that scales a picture to its frame's proportions overrides this.
		/// </summary>
		public virtual void SetDisplayContentMode(double widthOnHeightFrameRatio)
		{
		}

		public void StepZoom(bool zoomIn)
		{
			if (ZoomingController != null)
				ZoomingController.StepZoom(zoomIn);
		}

		public void SetTouchListener(IOnTouchListener listener)
		{
			if (ZoomingController != null)
				ZoomingController.SetTouchListener(listener);
			else
				SetOnTouchListener(listener);
		}

		public void OnTouch(MotionEvent e)
		{
			TrackClick(e);

			if (ZoomingController == null)
				return;
			if (e.ActionMasked == MotionEventActions.Up || e.ActionMasked == MotionEventActions.Cancel)
				ZoomingController.ProcessUpMotionEvent();
			else
				ZoomingController.ProcessMoveMotionEvent(e);
		}

		protected void RaiseFrameDrawnEvent(OutputFrameInfo frameInfo)
		{
			var handler = FrameDrawn;
			if (handler != null)
				handler(frameInfo);
		}

		protected void RaiseNotEnoughResourcesForDecoding()
		{
			var handler = NotEnoughReourcesForDecoding;
			if (handler != null)
				handler();
		}

		private void TrackClick(MotionEvent e)
		{
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down:
					_clickStarted = true;
					_downX = e.RawX;
					_downY = e.RawY;
					break;
				case MotionEventActions.PointerDown:
				case MotionEventActions.Cancel:
					_clickStarted = false;
					break;
				case MotionEventActions.Move:
					if (Math.Abs(e.RawX - _downX) > ClickMaxOffsetPx || Math.Abs(e.RawY - _downY) > ClickMaxOffsetPx)
						_clickStarted = false;
					break;
				case MotionEventActions.Up:
					if (_clickStarted && e.EventTime - e.DownTime < ClickMaxDurationMs)
					{
						var handler = OnClick;
						if (handler != null)
							handler();
					}
					_clickStarted = false;
					break;
			}
		}
	}
}
