#if ANDROID
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Brirarel.UIControls.Additional
{
    internal sealed class SpecificLinearLayout : LinearLayout
    {
        public int Index { get; private set; }

        public SpecificLinearLayout(Context context, Orientation oritentation, Orientation parentOrientatin, float weight = 1) : base(context)
        {
            Orientation = oritentation;
            int width = 0, height = 0;
            switch (parentOrientatin)
            {
                case Orientation.Horizontal:
                    height = LayoutParams.MatchParent;
                    width = 0;
                    break;
                case Orientation.Vertical:
                    width = LayoutParams.MatchParent;
                    height = 0;
                    break;
            }
            LayoutParameters = new LayoutParams(width, height, weight);
        }

        public void SetIndex(int index)
        {
            Index = index;
        }
    }
}
#endif
