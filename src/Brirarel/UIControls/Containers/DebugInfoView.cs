#if ANDROID

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Brirarel.UIControls.Containers
{
    internal sealed class DebugInfoView : LinearLayout
    {
        private const int FillParent = -1;

        #region Fields

        private readonly TextView _debugInfoView;

        #endregion

        public DebugInfoView(Context context) : base(context)
        {
            Visibility = ViewStates.Visible;
            LayoutParameters = new FrameLayout.LayoutParams(FillParent, FillParent, GravityFlags.Center);
            SetBackgroundColor(new Color(0, 0, 0, 150));

            _debugInfoView = new TextView(context)
                {
                    Gravity = GravityFlags.Top
                };
            _debugInfoView.SetTextSize(ComplexUnitType.Dip, 12);
            _debugInfoView.SetTextColor(Color.White);

            AddView(_debugInfoView, new ViewGroup.LayoutParams(FillParent,FillParent));
        }
        
        public void ShowDebugInformation(string info)
        {
            _debugInfoView.Text = info;
        }
    }
}
#endif
