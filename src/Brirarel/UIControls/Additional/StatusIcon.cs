#if ANDROID

using Android.Content;
using Android.Views;
using Android.Widget;

namespace Brirarel.UIControls.Additional
{
    public sealed class StatusIcon : ImageView
    {
        private readonly bool _bigIcon;

        public StatusIcon(Context context, StatusIconType icon, bool miniGrid) : base(context)
        {
            _bigIcon = Resources.DisplayMetrics.WidthPixels + Resources.DisplayMetrics.HeightPixels > 1500 && miniGrid;
            LayoutParameters = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.WrapContent, FrameLayout.LayoutParams.WrapContent, GravityFlags.Bottom | GravityFlags.Left);

            SetImageResource(GetIconImageResource(icon));
        }

        public void UpdateStatusIcon(StatusIconType icon)
        {
            SetImageResource(GetIconImageResource(icon));
        }

        private int GetIconImageResource(StatusIconType icon)
        {
            int res = 0;
            switch (icon)
            {
                case StatusIconType.None:
                    return 0;
                case StatusIconType.SoundOn:
                    res = _bigIcon ? Resource.Drawable.volumeon : Resource.Drawable.volumeon_small;
                    break;
                case StatusIconType.SoundOff:
                    res = _bigIcon ? Resource.Drawable.volumeoff : Resource.Drawable.volumeoff_small;
                    break;
            }
            return res;
        }   
    }
}
#endif
