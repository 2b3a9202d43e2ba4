/*
 * Pan-tilt-zoom commands: start or stop moving and zooming at a speed, step the zoom, or MoveTo.
 */
using System.Drawing;

namespace Brirarel.Models
{
    public interface IPtzCommandProcessor
    {
        void StartMoving(Point speed);
        void StopMoving();
        void StartZooming(Point speed);
        void StopZooming();
        void StepZoom(bool zoomIn);
        void MoveTo(double dX, double dY);
    }
}
