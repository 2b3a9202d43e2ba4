/*
 * Overlay that shows one of two full-size dark panels over the video, or neither: a centered
 * progress spinner or a localized "no connection" caption. The stored state starts as
 * LoadIndicator, which matches the spinner being Visible and the caption Invisible at
 * construction. ChangeState records the new state under a lock and then sets both panels'
 * visibility. IsVisible reads the state under the same lock, so it reports the requested state
 * even before the views are redrawn.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Localization;

namespace Brirarel.UIControls.Containers
{
    sealed class WaitingVideoComponent : FrameLayout
    {
        /// <summary>
        /// Guards only _status; the visibility changes in ChangeState happen outside the lock.
        /// </summary>
        private readonly object _sincObj = new object();
        private WaitingVideoComponentStat _status = WaitingVideoComponentStat.LoadIndicator;
        private readonly LinearLayout _loadIndecator;
        private readonly LinearLayout _noConnectView;

        public WaitingVideoComponent(Context context)
            : base(context)
        {
            _loadIndecator = new LinearLayout(context) { LayoutParameters = new LayoutParams(LayoutParams.FillParent, LayoutParams.FillParent, GravityFlags.Center), Visibility = ViewStates.Visible };
            _loadIndecator.SetBackgroundColor(new Color(0,0,0,150));
            // The default progress bar style, centered by the gravity set on its parent.
            var progress = new ProgressBar(context, null, Android.Resource.Attribute.ProgressBarStyle) { LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)};
            _loadIndecator.SetGravity(GravityFlags.Center);
            _loadIndecator.AddView(progress);
            AddView(_loadIndecator);
            _noConnectView = new LinearLayout(context)
                                 {
                                     LayoutParameters = new LayoutParams(LayoutParams.FillParent, LayoutParams.FillParent, GravityFlags.Center),
                                     Visibility = ViewStates.Invisible
                                 };
            _noConnectView.SetBackgroundColor(new Color(0, 0, 0, 150));
            var text = new TextView(context){
                Text = MyLocalization.Strings.NoConnect,
                Gravity = GravityFlags.Center
            };
            text.SetTextSize(ComplexUnitType.Dip, 13);
            text.SetTextColor(Color.White);
            _noConnectView.SetGravity(GravityFlags.Center);
            _noConnectView.AddView(text, new ViewGroup.LayoutParams(LayoutParams.FillParent, LayoutParams.FillParent));
            AddView(_noConnectView);
        }

        public bool IsVisible()
        {
            lock (_sincObj)
            {
                return _status != WaitingVideoComponentStat.Hidden;
            }
        }

        public void ChangeState(WaitingVideoComponentStat componentStat)
        {
            lock (_sincObj)
            {
                _status = componentStat;
            }
            // These lines change views, which Android allows only on the UI thread, so callers
            // such as HideNoVideoComponent must already be running there.
            switch (componentStat)
            {
                case WaitingVideoComponentStat.Hidden:
                    // The chained assignment sets both panels to Invisible.
                    _loadIndecator.Visibility = _noConnectView.Visibility = ViewStates.Invisible;
                    break;
                case WaitingVideoComponentStat.LoadIndicator:
                case WaitingVideoComponentStat.NoConnectLabel:
                    // For example, NoConnectLabel gives false here, so the spinner becomes
                    // Invisible and the caption Visible.
                    var startLoadIndicator = componentStat == WaitingVideoComponentStat.LoadIndicator;
                    _loadIndecator.Visibility = startLoadIndicator ? ViewStates.Visible : ViewStates.Invisible;
                    _noConnectView.Visibility = startLoadIndicator ? ViewStates.Invisible : ViewStates.Visible;
                    break;
            }
        }
    }
}
