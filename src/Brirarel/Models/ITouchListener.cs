/*
 * Touch callbacks: start with the MotionEvent, moves as Point offsets, and end.
 */
using System.Drawing;
using Android.Views;

namespace Brirarel.Models
{
    public interface ITouchListener
    {
        void OnTouchBegan(MotionEvent e);
        void OnTouchMoved(Point offset);
        void OnTouchEnded();
    }
}
