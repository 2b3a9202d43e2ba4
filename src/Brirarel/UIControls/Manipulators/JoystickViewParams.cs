using System.Drawing;
using Common.Util;

namespace Brirarel.UIControls.Manipulators
{
    /// <summary>
    /// A square pad, two fifths of the display's short side, in the bottom left corner.
    /// </summary>
    public class JoystickViewParams : ManipulatorViewParams
    {
        public JoystickViewParams(Size displaySize)
            : base(ManipulatorType.Joystick, Resource.Drawable.joystickBackground, Resource.Drawable.trackPoint)
        {
            int side = ShortSide(displaySize) * 2 / 5;
            // The knob is two fifths of the pad and stays on it: its centre travels 0.3 of the pad.
            TrackPointSize = new Size(side * 2 / 5, side * 2 / 5);
            TrackPointMaxOffset = side * 0.3;
            Place(displaySize, new Size(side, side), true);
        }
    }
}
