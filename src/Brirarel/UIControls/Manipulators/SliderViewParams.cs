using System.Drawing;
using Common.Util;

namespace Brirarel.UIControls.Manipulators
{
    /// <summary>
    /// A vertical bar, a sixth of the display's short side wide and two thirds of it high, in the
    /// bottom right corner.
    /// </summary>
    public class SliderViewParams : ManipulatorViewParams
    {
        public SliderViewParams(Size displaySize)
            : base(ManipulatorType.Slider, Resource.Drawable.sliderBackground, Resource.Drawable.sliderPoint)
        {
            int width = ShortSide(displaySize) / 6;
            int height = ShortSide(displaySize) * 2 / 3;
            // The knob stays on the bar between the zoom buttons: its centre travels 0.3 of the bar.
            TrackPointSize = new Size(width, width / 2);
            TrackPointMaxOffset = height * 0.3;
            Place(displaySize, new Size(width, height), false);
        }
    }
}
