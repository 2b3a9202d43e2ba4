using System;
using System.Drawing;
using Android.Views;
using Android.Widget;
using Common.Util;

namespace Brirarel.UIControls.Manipulators
{
    /// <summary>
    /// Size, place and images of a manipulator, worked out from the display size. The control sits
    /// in a bottom corner of the video, above the bottom panel; Center is its middle on the screen.
    /// </summary>
    public abstract class ManipulatorViewParams
    {
        public ManipulatorType Type { get; private set; }
        public double TrackPointMaxOffset { get; protected set; }
        public RelativeLayout.LayoutParams BackgroundLayoutParams { get; private set; }
        public FrameLayout.LayoutParams ManipulatorLayoutParams { get; private set; }
        public int BackgroundViewImgId { get; private set; }
        public int TrackPointImgId { get; private set; }
        public Size TrackPointSize { get; protected set; }
        public PointF Center { get; private set; }

        protected ManipulatorViewParams(ManipulatorType type, int backgroundViewImgId, int trackPointImgId)
        {
            Type = type;
            BackgroundViewImgId = backgroundViewImgId;
            TrackPointImgId = trackPointImgId;
            BackgroundLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        }

        protected static int ShortSide(Size displaySize)
        {
            return Math.Min(displaySize.Width, displaySize.Height);
        }

        /// <summary>
        /// A sixth of the short side from the bottom edge (the bottom panel is shorter) and half
        /// of that from the side edge.
        /// </summary>
        protected void Place(Size displaySize, Size size, bool leftSide)
        {
            int bottomMargin = ShortSide(displaySize) / 6;
            int sideMargin = bottomMargin / 2;
            ManipulatorLayoutParams = new FrameLayout.LayoutParams(size.Width, size.Height,
                (leftSide ? GravityFlags.Left : GravityFlags.Right) | GravityFlags.Bottom)
            {
                LeftMargin = leftSide ? sideMargin : 0,
                RightMargin = leftSide ? 0 : sideMargin,
                BottomMargin = bottomMargin
            };
            float centerX = leftSide ? sideMargin + size.Width / 2f : displaySize.Width - sideMargin - size.Width / 2f;
            Center = new PointF(centerX, displaySize.Height - bottomMargin - size.Height / 2f);
        }
    }
}
