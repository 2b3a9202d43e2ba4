/*
 * Image view that draws a touch marker centred on a point in a FrameLayout. The marker fades out
 * and then removes itself from its parent.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Brirarel.UIControls.Additional
{
    public sealed class TouchView : ImageView
    {
        public TouchView(Context c, int leftMargin, int topMagrin)
            : base(c)
        {
            // 64 dp converted to pixels for the current screen density, so at density 2.625 the
            // marker is 168 px.
            var circleSIze = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 64, Resources.DisplayMetrics);
            var alphaAnimation = new FadeOutAnimation();
            // Each margin is offset by half the marker size so that the centre of the marker, not
            // its corner, lands on the touched point.
            LayoutParameters = new FrameLayout.LayoutParams(circleSIze, circleSIze)
                                   {
                                       LeftMargin = leftMargin - circleSIze / 2,
                                       TopMargin = topMagrin - circleSIze / 2
                                   };
            SetImageResource(Resource.Drawable.Touch);
            // The fade starts from the constructor, so every new marker fades out and removes
            // itself without any further call.
            alphaAnimation.Aminate(this);
        }
    }
}
