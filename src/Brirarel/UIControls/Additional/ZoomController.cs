/*
 * Pinch-zooms and pans a content view inside this layout, while a MiniatureView shows the visible
 * part of the frame. SetFrameSize and then SetInitOffsetParams must run before any gesture: they
 * fit the content to the frame's aspect ratio and create the layout params that zooming and
 * panning edit. Those paths read the miniature without a null check, so they need one. On a move,
 * a multi-pointer pinch draws a target rectangle and sizes the params from the miniature's ZoomKf,
 * and ProcessUpMotionEvent commits them through ApplayScale. A single-pointer move while zoomed
 * shifts the margins instead, and StepZoom sizes and commits in one call.
 */
using System.Drawing;
using static System.Math;
using Android.Content;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Brirarel.Util;

namespace Brirarel.UIControls.Additional
{
    public sealed class ZoomController : FrameLayout
    {
        private readonly View _viewForTouch;
        private readonly DrawView _zoomFrame;
        private readonly View _zoomingView;
        private readonly MiniatureView _miniature;
		
        /// <summary>
        /// Pending size and margins of the content. They are null until SetInitOffsetParams and
        /// reach the content only when MoveDisplayedFramePortion or ApplayScale assigns them.
        /// </summary>
        private LayoutParams _layoutParameters;
        private Size _contentSize;
        private int _visualizerWidth;
        private int _visualizerHeight;
        /// <summary>
        /// Centering margins of content smaller than the view, and 0 on axes where it is larger;
        /// NormalizeOffset never lets margins exceed them.
        /// </summary>
        private int _contentOffsetX;
        private int _contentOffsetY;
        private readonly ZoomUtil _zoomingUtil = new ZoomUtil(false);
        private bool _scaling;
        private Point _zoomOffset = Point.Empty;
        private double _scale = 1;

        public Size FrameSize { get; private set; }

        public ZoomController(Context c, View zoomingView, MiniatureView miniature) : base(c)
        {
            FrameSize = Size.Empty;
            LayoutParameters = CreateLayoutParams();
            _miniature = miniature;
            _zoomingView = zoomingView;
            _zoomFrame = new DrawView(c, 5);
            _viewForTouch = new View(c) { LayoutParameters = LayoutParameters };
            // The add order sets the stacking: content at the bottom, the touch view above it, and
            // the rectangle drawing on top.
            AddView(_zoomingView);
            AddView(_viewForTouch);
            AddView(_zoomFrame);
        }

        public void SetMiniatureFrame(RawFrame rawFrame)
        {
            if (rawFrame != null && _miniature != null)
                _miniature.SetMjpegFrame(rawFrame);
        }

        public void SetFrameSize(Size size)
        {
            FrameSize = size;
            if(_miniature != null)
                _miniature.SetVideoFrameWidthOHeightRatio(size.Width/(double)size.Height);
        }
		
        public void StepZoom(bool zoomIn)
        {
            var stepZoomKoef = zoomIn ? _zoomingUtil.CalcStepZoomInKoef() : _zoomingUtil.CalcStepZoomOutKoef();
            var param = new ScalingParams(stepZoomKoef, Point.Empty);
            DrawScalingFrameOnMiniature(param, true);
            CalculateScalingParamsForVisualizer();
            ApplayScale();
        }

        /// <summary>
        /// Stores display proportions in ZoomUtil only while it has none and only once this view
        /// has a size; the arguments are stored, not this view's size.
        /// </summary>
        public void SetDisplayParamsIfNeed(int width, int height)
        {
            if (_zoomingUtil.GetDisplayProportion() <= 0 && Width != 0 && Height != 0)
                _zoomingUtil.SetDisplayParams(width, height);
        }

        public void SetInitOffsetParams(Size size)
        {
            SetVisualizerSize(size);
            // Example: a 1920x1080 size showing a 640x480 frame fits to 1440x1080, giving offsets
            // (1920 - 1440) / 2 = 240 and 0.
            _contentOffsetX = (int)((size.Width - _visualizerWidth) / 2d);
            _contentOffsetY = (int)((size.Height - _visualizerHeight) / 2d);
            _contentSize = size;
            _scale = 1;
            _zoomOffset = Point.Empty;
            _layoutParameters = new LayoutParams(_visualizerWidth, _visualizerHeight);
            SetViewParams();
        }

        private void SetViewParams()
        {
            // The content gets its own new params, separate from _layoutParameters, so edits to
            // those do not reach it until they are assigned.
            _zoomingView.LayoutParameters = new LayoutParams(_visualizerWidth, _visualizerHeight)
                {
                    LeftMargin = _contentOffsetX,
                    TopMargin = _contentOffsetY
                };
            _zoomFrame.ClearView();
            if(_miniature != null) _miniature.Reset();
        }

        private void SetVisualizerSize(Size size)
        {
            // Portrait sizes keep full width, and landscape or square ones keep full height. The
            // other side follows FrameSize's ratio, so FrameSize must be non-empty.
            if (size.Height > size.Width)
            {
                _visualizerWidth = size.Width;
                _visualizerHeight = (int)((FrameSize.Height / (double)FrameSize.Width) * _visualizerWidth);
            }
            else
            {
                _visualizerHeight = size.Height;
                _visualizerWidth = (int)((FrameSize.Width / (double)FrameSize.Height) * _visualizerHeight);
            }
        }


        public void SetTouchListener(IOnTouchListener listener)
        {
            _viewForTouch.SetOnTouchListener(listener);
        }

        public void ProcessMoveMotionEvent(MotionEvent e)
        {
            // A pinch wins: panning is tried only when this move is not a pinch and no pinch has
            // run since the last touch-up, because _scaling stays set until ProcessUpMotionEvent.
            if(!TryCalculateScaleParams(e))
                TryMoveDisplayedFramePortion(e);
        }

        private LayoutParams CreateLayoutParams(int width = LayoutParams.MatchParent, int height = LayoutParams.MatchParent)
        {
                return new LayoutParams(width, height);
        }

        private bool TryCalculateScaleParams(MotionEvent e)
        {
            ScalingParams scaingParams;
            if (e.PointerCount > 1 && TryGetScalingParams(e, out scaingParams))
            {
                DrawScalingFrame(scaingParams);
                DrawScalingFrameOnMiniature(scaingParams);
                CalculateScalingParamsForVisualizer();
                _scaling = true;
            }
            return _scaling;
        }

        private void CalculateScalingParamsForVisualizer()
        {
            var koef = _miniature.ZoomKf;
            var visHeight = (int) (_visualizerHeight*koef);
            var visWidth = (int) (_visualizerWidth*koef);
            var frameLocation = _miniature.GetFrameLocation();
            // While the zoomed content exceeds the view, the margins scroll to the miniature
            // frame's location times ZoomKf; otherwise the content is centered. E.g. 1440x1080
            // content at ZoomKf 2 becomes 2880x2160 in a 1920x1080 view, and a miniature frame at
            // (300, 200) gives margins (-600, -400).
            var leftMagrin = visWidth > Width ? -(int) (frameLocation.X * koef) : (int) ((Width - visWidth)/2d);
            var topMargin = visHeight > Height ? -(int) (frameLocation.Y * koef) : (int) ((Height - visHeight)/2d);
            // Width and height are stored first because NormalizeOffset clamps against them.
            _layoutParameters.Width = visWidth;
            _layoutParameters.Height = visHeight;
            var offset = NormalizeOffset(leftMagrin, topMargin);
            _layoutParameters.LeftMargin = offset.X;
            _layoutParameters.TopMargin = offset.Y;
        }

        /// <summary>
        /// Caps margins at the centering offsets, then limits scrolling: a margin whose magnitude
        /// plus the view size and offset reaches the content size is set to the farthest allowed
        /// value. With content 2880 wide, a 1920 view and offset 240, a left margin of -800 becomes
        /// 1920 + 240 - 2880 = -720.
        /// </summary>
        private Point NormalizeOffset(double leftMagrin, double topMargin)
        {
            leftMagrin = leftMagrin < _contentOffsetX ? (int)leftMagrin : _contentOffsetX;
            topMargin = topMargin < _contentOffsetY ? (int)topMargin : _contentOffsetY;
            if (Abs(leftMagrin) + Width + _contentOffsetX >= _layoutParameters.Width)
                leftMagrin = (-_layoutParameters.Width + Width + _contentOffsetX);
            if (Abs(topMargin) + Height + _contentOffsetY >= _layoutParameters.Height)
                topMargin = (-_layoutParameters.Height + Height + _contentOffsetY);

            return new Point((int)leftMagrin, (int)topMargin);
        }

        private bool TryGetScalingParams(MotionEvent e, out ScalingParams scaingParams)
        {
            scaingParams = _zoomingUtil.GetScalingParams(e);
            return scaingParams != null;
        }

        /// <summary>
        /// Sizes the rectangle as _contentSize times the coefficient, centered on the event offset.
        /// It is then clamped into the content area, right and bottom first so the top-left edge
        /// wins, and capped at that area's size.
        /// </summary>
        private Point DrawScalingFrame(ScalingParams param)
        {
            var frameWidth = _contentSize.Width * param.ZoomKoef;
            var frameHeight = _contentSize.Height * param.ZoomKoef;
            var frameX = param.Offset.X - frameWidth / 2d;
            var frameY = param.Offset.Y - frameHeight / 2d;

            // Example: content 1920x1080, offsets 240 and 0, and coefficient 0.5 give 960x540;
            // centered at (1800, 100) it starts at (1320, -170) and is clamped to (720, 0).
            if (frameX + frameWidth > Width - _contentOffsetX)
                frameX = Width - _contentOffsetX - frameWidth;
            if (frameY + frameHeight > Height - _contentOffsetY)
                frameY = Height - frameHeight - _contentOffsetY;

            if (frameX < _contentOffsetX)
                frameX = _contentOffsetX;
            if (frameY < _contentOffsetY)
                frameY = _contentOffsetY;

            var viewFrameWidth = Width - _contentOffsetX*2;
            var viewFrameHeight = Height - _contentOffsetY*2;

            if (frameWidth > viewFrameWidth)		
                frameWidth = viewFrameWidth;
            if (frameHeight > viewFrameHeight)
                frameHeight = viewFrameHeight;

            if(frameWidth < Width && frameHeight < Height) _zoomFrame.DrawRectangle(frameX, frameY, frameWidth, frameHeight);
            else _zoomFrame.ClearView();

            return new Point((int)(frameX + frameWidth/2d), (int)(frameY + frameHeight/2d));
        }

        private void DrawScalingFrameOnMiniature(ScalingParams param, bool centreLocation = false)
        {
            if(!_miniature.Initialized)
                _miniature.Initialize(Width, Height);
            _miniature.ChangeVisibility(true);
            var frameWidth = Width * param.ZoomKoef;
            var frameHeight = Height * param.ZoomKoef;
            if (centreLocation)
                _miniature.DrawZoomedFrame(frameWidth, frameHeight);
            else
            {
                // Maps the event point back to unzoomed content: add the scrolled distance, divide
                // by _scale, then subtract the centering offset and half the rectangle. E.g. x
                // 960, saved margin -600, scale 2, offset 0 and width 960 give (960 + 600) / 2 - 0
                // - 480 = 300.
                var frameX = (param.Offset.X + Abs(_zoomOffset.X)) / _scale - _contentOffsetX - frameWidth / 2;
                var frameY = (param.Offset.Y + Abs(_zoomOffset.Y)) / _scale - _contentOffsetY - frameHeight / 2;
                _miniature.DrawZoomedFrame(frameX, frameY, frameWidth, frameHeight);
            }
        }

        private void TryMoveDisplayedFramePortion(MotionEvent e)
        {
            if (!_scaling)
            {
                ScalingParams shiftingParams;
                // Pans only while ZoomUtil reports a coefficient other than one and returns shift
                // parameters.
                if(_zoomingUtil.IsScalingCoefficientUnequalOne() && TryGetShiftingParams(e, out shiftingParams))
                    MoveDisplayedFramePortion(shiftingParams);
            }
        }

        private bool TryGetShiftingParams(MotionEvent e, out ScalingParams shiftingParams)
        {
            shiftingParams = _zoomingUtil.GetShiftParams(e);
            return shiftingParams != null;
        }

        private void MoveDisplayedFramePortion(ScalingParams shiftingParams)
        {
            // Margins are the ones saved at the last touch-up or commit minus the shift: (-600,
            // -400) with shift (100, -50) gives (-700, -350) before clamping. Each axis moves only
            // where the content is larger than the view.
            var offset = NormalizeOffset(-shiftingParams.Offset.X + _zoomOffset.X, -shiftingParams.Offset.Y + _zoomOffset.Y);
            if (Width < _layoutParameters.Width)
                _layoutParameters.LeftMargin = offset.X;
            if (Height < _layoutParameters.Height)
                _layoutParameters.TopMargin = offset.Y;
            _zoomingView.LayoutParameters = _layoutParameters;

			_miniature.MoveZoomFrame (
				- _layoutParameters.LeftMargin * shiftingParams.ZoomKoef, 
				- _layoutParameters.TopMargin * shiftingParams.ZoomKoef);
        }

        public void ProcessUpMotionEvent()
        {
            if (_layoutParameters != null)
                _zoomOffset = new Point(_layoutParameters.LeftMargin, _layoutParameters.TopMargin);

            if (_scaling)
            {
                ApplayScale();
                _scaling = false;
            }
        }

        /// <summary>
        /// Commits the pending size. The content area becomes the view size times ZoomKf and the
        /// centering offsets are recomputed. Where the content is larger than the view, the offset
        /// becomes 0 and a positive margin is pulled to 0 so no gap opens at the left or top;
        /// smaller axes are recentered.
        /// </summary>
        private void ApplayScale()
        {
            var koef = _miniature.ZoomKf;
            _contentSize = new Size((int)(Width * koef), (int)(Height * koef));
            
            _contentOffsetX = Width > _layoutParameters.Width ? (int)((Width - _layoutParameters.Width) / 2d) : 0;
            _contentOffsetY = Height > _layoutParameters.Height ? (int)((Height - _layoutParameters.Height) / 2d) : 0;

            if(Width < _layoutParameters.Width)
            {
                if (_layoutParameters.LeftMargin > 0)
                    _layoutParameters.LeftMargin = 0;
            }
            else _layoutParameters.LeftMargin = _contentOffsetX;

            if(Height < _layoutParameters.Height)
            {
                if (_layoutParameters.TopMargin > 0)
                    _layoutParameters.TopMargin = 0;
            }
            else _layoutParameters.TopMargin = _contentOffsetY;

            _zoomingView.LayoutParameters = _layoutParameters;
            _zoomOffset = new Point(_layoutParameters.LeftMargin,_layoutParameters.TopMargin);
            _scale = _miniature.ZoomKf;
            CompleteZooming();
        }

        private void CompleteZooming()
        {
            _zoomFrame.ClearView();
            // Back at a coefficient of one, the miniature is hidden and the layout is reset to fit
            // this view as at start.
            if (!_zoomingUtil.IsScalingCoefficientUnequalOne())
            {
                _miniature.ChangeVisibility(false);
                SetInitOffsetParams(new Size(Width, Height));
            }
        }
    }
}
