/*
 * Shows a full-screen logo screen with localized version and web text, and toggles the app-wide
 * AndroidApplicationManager.Debug flag once the logo image is tapped twenty times; a toast reports
 * the new state and the tap count starts over.
 */
#region

using Android.App;
using Android.OS;
using Android.Widget;
using Brirarel.Util;
using Localization;

#endregion

namespace Brirarel.Controllers
{
    [Activity(Theme = "@android:style/Theme.Black.NoTitleBar.Fullscreen")]
    public class Logo : Activity
    {
        /// <summary>
        /// Taps since the screen was created, the last toggle or the last back press.
        /// </summary>
        private int _tapCount;

        protected override void OnCreate(Bundle bundle)
        {
            _tapCount = 0;
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.logo_view);
            FindViewById<TextView>(Resource.Id.txtVersion).Text = MyLocalization.Strings.Version;
            FindViewById<TextView>(Resource.Id.txtBrirarelWeb).Text = MyLocalization.Strings.WebAddress;
            FindViewById<ImageView>(Resource.Id.imgLogo).Click += Logo_Click;
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            _tapCount = 0;
        }

        private void Logo_Click(object sender, System.EventArgs e)
        {
            _tapCount++;
            // Only the twentieth tap acts: taps 1 to 19 just return, and after the reset below,
            // tap 40 toggles again.
            if (_tapCount != 20) return;
            AndroidApplicationManager.Debug = !AndroidApplicationManager.Debug;
            if (AndroidApplicationManager.Debug)
                Toast.MakeText(this, "Включен режим отладки", ToastLength.Short).Show();
            else
                Toast.MakeText(this, "Режим отладки выключен", ToastLength.Short).Show();
            _tapCount = 0;
        }
    }
}
