/*
 * Turns a raw track-point drag offset into a PTZ command vector. Small components inside a dead
 * zone are dropped. Step mode snaps the vector to a fixed length of 50 along the nearest allowed
 * direction. Continuous mode scales each axis on a power curve up to 100 at maxOffset. The
 * returned Y has its sign flipped relative to the input offset.
 */
using System;
using System.Drawing;
using Common.Helpers;

namespace Common.Util
{
    public class ManipulatorsUtil
    {
        private readonly bool _stepParams;
        private readonly bool _supportDiagonal;
        private readonly ManipulatorType _manipulatorType;

        public ManipulatorsUtil(ManipulatorType type, bool stepParams, bool supportDiagonal)
        {
            _manipulatorType = type;
            _stepParams = stepParams;
            _supportDiagonal = supportDiagonal;
        }

        public bool IsStepParams()
        {
            return _stepParams;
        }

        public Point NormalizeOffset(PointF offset, double maxOffset)
        {
            // The dead zone is 10% of maxOffset in step mode and 7.5% in continuous mode. For
            // example, with maxOffset 100, a component under 10 or under 7.5 becomes 0.
            double diagonalOffsetTreshold = _stepParams
                ? maxOffset * 0.1
                : maxOffset * 0.075;

            if (Math.Abs(offset.X) < diagonalOffsetTreshold)
                offset.X = 0;
            
            if (Math.Abs(offset.Y) < diagonalOffsetTreshold)
                offset.Y = 0;
            
            if (offset.X == 0 && offset.Y == 0)
                return Point.Empty;


            return _stepParams
                ? NormalizeStepOffset(offset)
                : NormalizeContiniousOffset(offset, maxOffset);
        }

        private Point NormalizeStepOffset(PointF offset)
        {
            // The early return in NormalizeOffset rules out 0/0. When X is 0 and Y is not, float
            // division gives ±infinity and Atan gives ±π/2, so the movement is taken as vertical.
            var angle = Math.Atan(offset.Y / offset.X);
            double fromCenterToCornerAngle = _supportDiagonal ? Math.PI * 3 / 8 : Math.PI / 4;

            if (fromCenterToCornerAngle < Math.Abs(angle))
            {
                offset.X = 0;
                offset.Y = 50 * Math.Sign(offset.Y);
            }
            else if (Math.PI / 8 < Math.Abs(angle) && _supportDiagonal)
            {
                offset.X = 50 * Math.Sign(offset.X);
                offset.Y = offset.X * Math.Sign(angle);
            }
            else
            {
                offset.X = 50 * Math.Sign(offset.X);
                offset.Y = 0;
            }

            return new Point((int)offset.X, -(int)offset.Y);
        }

        private Point NormalizeContiniousOffset(PointF offset, double maxOffset)
        {
            offset.X = Interpolation(offset.X, maxOffset);
            offset.Y = Interpolation(offset.Y, maxOffset);

            // Without diagonal support, only the larger axis is kept; when both are equal, X is
            // zeroed.
            if (!_supportDiagonal)
            {
                if (Math.Abs(offset.X) > Math.Abs(offset.Y))
                    offset.Y = 0;
                else
                    offset.X = 0;
            }

            return new Point((int)offset.X, -(int)offset.Y);
        }

        /// <summary>
        /// Scales value as 100·(value/maxOffset)^power and restores the sign that an even power
        /// removes. For a joystick with maxOffset 100, 50 gives 25 and -50 gives -25. Other types
        /// use power 4, so 50 gives 6.25, which rounds to 6. A value equal to maxOffset gives 100.
        /// </summary>
        private float Interpolation(double value, double maxOffset)
        {
            int power = _manipulatorType == ManipulatorType.Joystick ? 2 : 4;
            double k = 100 / Math.Pow(maxOffset, power);
            double normValue = Math.Round(Math.Pow(value, power) * k);
            return (float)normValue * Math.Sign(value);
        }
    }
}
