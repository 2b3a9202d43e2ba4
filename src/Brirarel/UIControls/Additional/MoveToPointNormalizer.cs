/*
 * Maps display touch points to fractions of a video frame that is fitted to the display by its
 * aspect ratio. In portrait the frame fills the width and leaves bands above and below it. In
 * landscape it fills the height and leaves bands left and right. Initialize computes the frame
 * size and band size from the frame's width-to-height ratio, and orientation changes recompute
 * both. IsCorrectLocation and the Convert methods use the same sizes. The conversions do not check
 * bounds.
 */
using System.Drawing;

namespace Brirarel.UIControls.Additional
{
    internal class MoveToPointNormalizer
    {
        private Size _displaySize = Size.Empty;
        private Size _spaceSize = Size.Empty;
        private Size _videoFrameSize = Size.Empty;

        public bool Initialized
        {
            // Only a frame size of exactly 0×0 counts as not initialized.
            get { return _videoFrameSize != Size.Empty; }
        }


        //------------------------------------------------------
        //конструкторы
        //------------------------------------------------------
        public MoveToPointNormalizer(Size displaySize)
        {
            _displaySize = displaySize;
        }
        //------------------------------------------------------
        //методы
        //------------------------------------------------------
        public void Initialize(double frameWidthOnHeightRatio)
        {
            // Example: on a 1080×1920 portrait display with ratio 16/9, the frame is 1080×607 and
            // the band height is (1920-607)/2 = 656. On a 1920×1080 landscape display with ratio
            // 4/3, the frame is 1440×1080 and the band width is 240.
            _videoFrameSize = GetVideoFrameSize(frameWidthOnHeightRatio);
            _spaceSize = CalculateSpraceSize(_videoFrameSize);
        }
        public void OnDisplayOrientationChange(Size displaySize)
        {
            _displaySize = displaySize;
            // Before Initialize there is no frame size to take the aspect ratio from.
            if (!Initialized) return;
            // The ratio is recovered from the integer frame size, so it can differ a little from
            // the ratio first passed to Initialize.
            _videoFrameSize = GetVideoFrameSize(GetVideoFrameWidthOnHeightRatio());
            _spaceSize = CalculateSpraceSize(_videoFrameSize);
        }
        public bool IsCorrectLocation(float x, float y)
        {
            // Only the axis that has bands is checked, and both bounds are strict. In the portrait
            // example, y = 700 passes (656 < 700 < 1264), but y = 656 and y = 1264 fail.
            return Initialized && (IsPortraitOrientation()
                       ? IsOrdinateCorrect(y)
                       : IsAbscissaCorrect(x));
        }
        public double ConvertX(float x)
        {
            // In landscape the band width is subtracted first. In the 1920×1080 example, x = 1200
            // gives (1200-240)/1440 ≈ 0.67.
            return IsPortraitOrientation()
                       ? x / _videoFrameSize.Width
                       : (x - _spaceSize.Width) / _videoFrameSize.Width;
        }
        public double ConvertY(float y)
        {
            // In the portrait example, y = 960 gives (960-656)/607 ≈ 0.5.
            return IsPortraitOrientation()
                       ? (y - _spaceSize.Height) / _videoFrameSize.Height
                       : y / _videoFrameSize.Height;
        }
        //------------------------------------------------------
        //private методы
        //------------------------------------------------------
        private Size GetVideoFrameSize(double widthHeightRatio)
        {
            return IsPortraitOrientation()
                       ? new Size(_displaySize.Width, (int)(_displaySize.Width / widthHeightRatio))
                       : new Size((int)(_displaySize.Height * widthHeightRatio), _displaySize.Height);
        }
        private Size CalculateSpraceSize(Size videoFrameSize)
        {
            return IsPortraitOrientation()
                       ? new Size(_displaySize.Width, (_displaySize.Height - videoFrameSize.Height) / 2)
                       : new Size((_displaySize.Width - videoFrameSize.Width) / 2, _displaySize.Height);
        }
        private bool IsPortraitOrientation()
        {
            // A square display counts as landscape.
            return _displaySize.Height > _displaySize.Width;
        }
        private double GetVideoFrameWidthOnHeightRatio()
        {
            return (double)_videoFrameSize.Width / (double)_videoFrameSize.Height;
        }
        private bool IsAbscissaCorrect(float x)
        {
            return x > _spaceSize.Width && x < _displaySize.Width - _spaceSize.Width;
        }
        private bool IsOrdinateCorrect(float y)
        {
            return y > _spaceSize.Height && y < _displaySize.Height - _spaceSize.Height;
        }
    }
}
