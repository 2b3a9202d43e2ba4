/*
 * Fills its parent and scales its image according to SaveProportionsMode. NotSave stretches, Save
 * fits while keeping proportions, and Auto chooses in SetDisplayContentMode by comparing the
 * view's and the frame's width-to-height ratios.
 */
using System.Drawing;
using Android.Content;
using Android.Views;
using Android.Widget;
using Brirarel.Util;

namespace Brirarel
{
	public sealed class ScalableImageView : ImageView
	{
		private readonly SaveProportionsMode _proportionsMode;

		public ScalableImageView(Context c, SaveProportionsMode proportionsMode) : base(c)
		{
			_proportionsMode = proportionsMode;
			LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			if (proportionsMode == SaveProportionsMode.NotSave)
				SetScaleType(ScaleType.FitXy);
			if (proportionsMode == SaveProportionsMode.Save)
				SetScaleType(ScaleType.FitCenter);
		}		

		public Size GetSize()
		{
			return Width != 0 && Height != 0 ? new Size(Width, Height) : new Size(1, 1);
		}
      
		public void SetDisplayContentMode(double widthOnHeightFrameRatio)
		{
			if (_proportionsMode != SaveProportionsMode.Auto || widthOnHeightFrameRatio < 0.1)
				return;
			var size = GetSize();
			var viewOnVideoFrameRatio = (size.Width / (double)size.Height) / widthOnHeightFrameRatio;

			// Auto stretches only when the view ratio divided by the frame ratio lies between
			// 1/1.4 (about 0.714) and 1.75; a 16:9 frame in a 4:3 view gives 0.75, so it
			// stretches.
			SetScaleType((viewOnVideoFrameRatio < 1.75) && (viewOnVideoFrameRatio > (1 / 1.4)) ? ScaleType.FitXy : ScaleType.FitCenter);
		}
	}
}
