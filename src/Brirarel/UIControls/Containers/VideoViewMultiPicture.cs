/*
 * Grid-cell variant of the video view. A non-empty cell gets a status icon layered over the video,
 * while an empty cell can show a logo instead. The icon is created in the constructor but added in
 * Initialize, whereas the logo is added right away in the constructor.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Brirarel.UIControls.Additional;
using Brirarel.Util;
using Android.Views;

namespace Brirarel.UIControls.Containers
{
    internal sealed class VideoViewMultiPicture : VideoViewBase
    {
        private readonly StatusIcon _statusIcon;
        
        public VideoViewMultiPicture(Context c, VideoViewCreationOptions opt)
            : base(c, opt)
        {
            // If neither branch runs, _statusIcon stays null and UpdateStatusIcon does nothing.
            if (!opt.IsEmpty)
                _statusIcon = new StatusIcon(Context, opt.StatusIcon, opt.MiniGrid);
            else if (opt.NeedLogo)
                CreateLogoImage();
        }

        public override void Initialize()
        {
            base.Initialize();
            if (_statusIcon != null)
                AddView(_statusIcon);
        }

        public void UpdateStatusIcon(StatusIconType icon)
        {
            if (_statusIcon != null)
                _statusIcon.UpdateStatusIcon(icon);
        }

        private void CreateLogoImage()
        {
            var logo = new ImageView(Context) { LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent, GravityFlags.Right | GravityFlags.Bottom) };
            AddView(logo);
            // One language value selects a static logo. Any other value starts a frame animation,
            // and the cast requires the logo resource to be an AnimationDrawable, otherwise it
            // throws InvalidCastException.
            if (Localization.MyLocalization.Strings.Language == "Callevel")
                logo.SetImageResource(Resource.Drawable.logo_callevel);
            else
            {
                logo.SetImageResource(Resource.Drawable.logo);
                var frameAnim = (AnimationDrawable)logo.Drawable;
                frameAnim.Start();
            }
        }
    }
}
