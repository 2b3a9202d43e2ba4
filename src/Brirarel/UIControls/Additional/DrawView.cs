/*
 * Draws a single stroked rectangle across the view, kept as a frame position and size in the Frame
 * properties. DrawRectangle and MoveRectangle store new coordinates, make the view visible if it
 * was hidden, and invalidate it so Draw paints the rectangle with the shared Paint. ClearView only
 * hides the view again.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Brirarel.UIControls.Additional
{
    public class DrawView : View
    {
        /// <summary>
        /// Mirrors the last state set by ChangeVisibility; it starts false, so the first
        /// DrawRectangle or MoveRectangle call makes the view visible.
        /// </summary>
        private bool _visibility;
        public double FrameX { get; private set; }
        public double FrameY { get; private set; } 
        public double FrameWidth { get; private set; }
        public double FrameHeight { get; private set; }

        private readonly Paint _paint = new Paint();

        public DrawView(Context c, int paintStrokeWidth = 5)
            : base(c)
        {
            FrameX = 0;
            FrameY = 0;
            FrameHeight = 0;
            FrameWidth = 0;

            // Converts the width from dp to pixels for the current screen, e.g. 5 dp at density
            // 2.0 gives a 10-pixel stroke.
            _paint.StrokeWidth = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, (float) paintStrokeWidth,
                                                                 Resources.DisplayMetrics);
            _paint.SetStyle(Paint.Style.Stroke);
            _paint.Color = new Color(238, 117, 29);
        }

        public void SetPaintColor(Color color)
        {
            _paint.Color = color;
        }

        public void SetPaintStyle(Paint.Style style)
        {
            _paint.SetStyle(style);
        }
        
        public void SetPaintStrokeWidth(int strokeWidth)
        {
            // Assigned as given, without the dp conversion done in the constructor.
            _paint.StrokeWidth = strokeWidth;
        }

        public void DrawRectangle(double x, double y, double w, double h)
        {
            if (!_visibility) ChangeVisibility(true);
            FrameX = x;
            FrameY = y;
            FrameWidth = w;
            FrameHeight = h;
            Invalidate();
        }

        public void MoveRectangle(double x, double y)
        {
            if (!_visibility) ChangeVisibility(true);
            FrameX = x;
            FrameY = y;
            Invalidate();
        }

        public bool IsDrawn()
        {
            // A zero width or height counts as not drawn; ClearView leaves the frame values
            // unchanged, so this still reflects the last rectangle set.
            return FrameWidth != 0 && FrameHeight != 0;
        }

        public void ClearView()
        {
            ChangeVisibility(false);
        }

        public override void Draw(Canvas canvas)
        {
            canvas.DrawRect((float)FrameX, (float)FrameY,
                (float)(FrameX + FrameWidth), (float)(FrameY + FrameHeight), _paint);
        }
        
        private void ChangeVisibility(bool visible)
        {
            _visibility = visible;
            Visibility = _visibility ? ViewStates.Visible : ViewStates.Invisible;
        }                                               
    }
}
