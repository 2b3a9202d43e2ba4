using System;
using System.Drawing;
using Common.Helpers;

namespace Brirarel.Util
{
    /// <summary>
    /// What a visualizer reports of a drawn frame: its format, size and UTC time stamp.
    /// </summary>
    public class OutputFrameInfo
    {
        public VideoStreamFormat VideoFormat { get; private set; }
        public Size FrameSize { get; private set; }
        public DateTime FrameTimeStamp { get; set; }

        /// <summary>
        /// Width over height, e.g. 1.78 for 1280x720; 0 while the size is unknown.
        /// </summary>
        public double WidthHeightRatio
        {
            get { return FrameSize.Height == 0 ? 0 : FrameSize.Width / (double)FrameSize.Height; }
        }

        public OutputFrameInfo(VideoStreamFormat videoFormat)
        {
            VideoFormat = videoFormat;
            FrameSize = Size.Empty;
            FrameTimeStamp = DateTime.MinValue;
        }

        public void SetFrameSize(Size size)
        {
            FrameSize = size;
        }

        public string GetVideoFormatName()
        {
            return VideoFormat == VideoStreamFormat.H264 ? "H.264" : "Mjpeg";
        }
    }
}
