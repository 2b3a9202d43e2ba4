/*
 * Sets up a test screen whose only content is an ImageView that fills the window with FitCenter
 * scaling. Each OnResume starts a TestPlayer, which decodes frames on a background thread and
 * hands them to this view through the activity's RunOnUiThread.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using Brirarel.UIControls.Additional;
using Brirarel.Util;
using ImageView = Android.Widget.ImageView;
using Graphics = Android.Graphics;


namespace Brirarel
{
    [Activity(Label = "BitmapTest")]
    public class BitmapTest : Activity
    {
        private ImageView _mjpegDisplay;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _mjpegDisplay = new ImageView(this)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };

            _mjpegDisplay.SetScaleType(ImageView.ScaleType.FitCenter);

            SetContentView(_mjpegDisplay);
        }

        protected override void OnResume()
        {
            base.OnResume();
            var player = new TestPlayer(RunOnUiThread, _mjpegDisplay);
            player.Start();
        }
    }
}
