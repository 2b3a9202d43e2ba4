#if ANDROID
using System;
using System.Drawing;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Brirarel.UIControls.Additional;
using Brirarel.Util;
using Color = Android.Graphics.Color;

namespace Brirarel.UIControls.Containers
{
    public sealed class MultiPictureChannelContainer : LinearLayout
    {
        #region Fields

        private readonly VideoViewMultiPicture _videoView;

        private readonly bool _isEmpty;

        private SizeF _transformedSize;

        private Tuple<bool, bool> _borders;

        public Action<OutputFrameInfo> OutputFrameInfoReceived;

        public int IndexInGrid;

        public int DragIndex;

        #endregion

        #region Constructor

        public MultiPictureChannelContainer(Context c, String camName, Tuple<bool, bool> borders, bool isEmpty, VideoViewCreationOptions options) : base(c)
        {
            Orientation = Orientation.Vertical;
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            CreateBorder(borders);
            TextView title = CreateTitle(c, camName);

            _videoView = new VideoViewMultiPicture(c, options);
            if (!options.IsEmpty)
            {
                _videoView.SetEventHeandlers();
                _videoView.OutputFrameInfoReceived += RaiseOutputFrameInfoReceived;
            }
            _videoView.Initialize();

            _isEmpty = isEmpty;

            AddView(title);
            AddView(_videoView);
        }

        #endregion

        public SizeF GetTransformedSize()
        {
            return _transformedSize;
        }

        public void SetDisplayProportionsMode(double imageFrameProp)
        {
            _videoView.SetDisplayContentMode(imageFrameProp);
        }

        public bool IsContainerEmpty()
        {
            return _isEmpty;
        }

        public void SetTransformedSize(SizeF size)
        {
            _transformedSize = size;
        }

        public void CreateBorder(Tuple<bool, bool> borders)
        {
            _borders = borders;
            SetBackgroundColor(Color.DarkGray);
            SetPadding(borders.Item1 ? 1 : 0, borders.Item2 ? 1 : 0, 1, 1);   
        }

        public void SetAllBorders()
        {
            SetBackgroundColor(new Color(245, 121, 31, 255));
            SetPadding(1, 1, 1, 1);
        }

        public Tuple<bool, bool> GetBorder()
        {
            return _borders;
        }

        public void PrepareToPlayVideo(VideoStreamFormat videoFormat, bool portraitOrient)
        {
            _videoView.PrepareToPlayVideo(videoFormat, portraitOrient);
        }

        public void ProcessRawFrame(RawFrame frame)
        {
            if (frame != null && !_isEmpty)
            {
                _videoView.ProcessRawMjpegFrame(frame, false);
            }
        }

        public void ChangeNoVideoComponentState(WaitingVideoComponentStat stat)
        {
            _videoView.ChangeNoVideoComponentState(stat);
        }

        public void ShowDebugInformation(string info)
        {
            _videoView.ShowDebugInformationIfNeed(info);
        }
        
        public void SetStatusIcon(StatusIconType icon)
        {
            _videoView.UpdateStatusIcon(icon);
        }

        private TextView CreateTitle(Context context, String camName)
        {
            var title = new TextView(context)
            {
                TextSize = 12,
                Text = camName,
                Gravity = GravityFlags.Center,
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            };
            title.SetTextColor(Color.White);
            title.SetMaxLines(1);
            title.SetBackgroundResource(Resource.Drawable.title_channel);
            return title;
        }

        private void RaiseOutputFrameInfoReceived(OutputFrameInfo info)
        {
            var handler = OutputFrameInfoReceived;
            if (handler != null)
                handler(info);
        }
    }
}
#endif
