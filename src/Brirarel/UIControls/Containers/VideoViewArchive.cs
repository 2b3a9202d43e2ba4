/*
 * Adds archive playback extras to the full-screen video view. These are a dark date/time label
 * that lives in a layout supplied by the caller, and a full-size dark overlay with a "last frame"
 * caption that covers the video. The constructor only builds both views, and Initialize attaches
 * the label to the given parent and the overlay to this view. ShowEndArchiveLabel and the
 * HideNoVideoComponent override keep the overlay and the waiting component from showing together:
 * showing the overlay first hides the waiting component, and hiding the waiting component also
 * hides the overlay.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Localization;
using Android.Views;
using Android.Graphics;

namespace Brirarel.UIControls.Containers
{
    public class VideoViewArchive : VideoViewFullScreen
    {
        /// <summary>
        /// Full-size overlay that starts Invisible and becomes visible only through
        /// ShowEndArchiveLabel.
        /// </summary>
        private readonly LinearLayout _endArchive;
        /// <summary>
        /// This label is placed in _archiveLabelParent, not in this view, so its position follows
        /// that parent's layout.
        /// </summary>
        private readonly TextView _archiveDateLabel;
        private readonly LinearLayout _archiveLabelParent;

        public VideoViewArchive(Context c, Additional.RunOnUiThread runOnUiThread, bool isPortraitOrint, bool debugMode, LinearLayout archiveLabelParent)
            : base(c, runOnUiThread, isPortraitOrint, debugMode)
        {
            _archiveLabelParent = archiveLabelParent;
				    _archiveDateLabel = new TextView(c)
                                 {
                                     LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent),
                                     Gravity = GravityFlags.Center
                                 };
            _archiveDateLabel.SetTextSize(ComplexUnitType.Dip, 20);
            // Alpha 100 of 255 gives roughly 39% opaque black behind the white text.
            _archiveDateLabel.SetBackgroundColor(new Color(0, 0, 0, 100));
            _archiveDateLabel.SetTextColor(Color.White);
            _endArchive = new LinearLayout(c)
                              {
                                  LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent),
                                  Visibility = ViewStates.Invisible
                              };
            // Alpha 150 of 255, about 59% opaque, so the last frame stays faintly visible under
            // the caption.
            _endArchive.SetBackgroundColor(new Color(0, 0, 0, 150));
            _endArchive.AddView(CreateEndArchiveTextView(c),
                                       new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent,
                                                                  ViewGroup.LayoutParams.FillParent));
        }

        public override void Initialize()
        {
            base.Initialize();
            // A view can have only one parent in Android, so Initialize must run once per instance
            // or adding the label again throws.
            _archiveLabelParent.AddView(_archiveDateLabel);
            // Added after everything the base Initialize adds, so in this frame layout the overlay
            // draws above the video and the zoom controls.
            AddView(_endArchive);
        }

        public void ShowEndArchiveLabel()
        {
            // Calls the override below, which also hides the overlay; the next line then shows it
            // again, leaving only the overlay visible.
            HideNoVideoComponent();
            _endArchive.Visibility = ViewStates.Visible;
        }

        public void SetArchiveDateLabelText(DateTime timeStamp)
        {
            // The localized prefix is joined to the time with no separator. The format gives
            // day.month.four-digit year, hour with no leading zero, and hundredths of a second,
            // after conversion to local time.
            _archiveDateLabel.Text = MyLocalization.Strings.Archive +
                timeStamp.ToLocalTime().ToString(@"dd.MM.yyyy H:mm:ss.ff");
        }

        public override void HideNoVideoComponent()
        {
            // Any path that hides the waiting component also hides the end-of-archive overlay,
            // including the UI-thread call the base class makes after a frame is drawn.
            base.HideNoVideoComponent();
            _endArchive.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Builds the centered white 18dp caption that fills the overlay.
        /// </summary>
        private TextView CreateEndArchiveTextView(Context c)
        {
            var lastFrame = new TextView(c) { 
              Text = MyLocalization.Strings.LastFrame,
              Gravity = GravityFlags.Center
            };
            lastFrame.SetTextSize(ComplexUnitType.Dip, 18);
            lastFrame.SetTextColor(Color.White);
            return lastFrame;
        }
    }
}
