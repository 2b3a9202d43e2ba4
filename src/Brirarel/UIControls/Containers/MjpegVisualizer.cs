/*
 * Shows an MJPEG stream by decoding each incoming frame to a bitmap and placing it in a scalable
 * image view. Without a miniature the image view is added directly and no zoom controller is
 * created here; with one, the image view is wrapped in a zoom controller, so each zoom step checks
 * ZoomingController for null. Every decoded frame updates the display's aspect ratio, the reused
 * frame info passed to the frame-drawn event, and the zoom controller's size and offsets.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Brirarel.UIControls.Additional;
using Manager;
using Common.Helpers;
using Brirarel.Util;

namespace Brirarel.UIControls.Containers
{
	public sealed class MjpegVisualizer : Visualizer
	{
        private readonly ScalableImageView _mjpegDisplay;
	    private bool _initializeZoomController;
        /// <summary>
        /// One instance is reused for every frame; only its frame size changes.
        /// </summary>
        private readonly OutputFrameInfo _outputFrameInfo = new OutputFrameInfo(VideoStreamFormat.MJPEG);

	    public MjpegVisualizer(Context c, SaveProportionsMode propMode, bool portraitOrient) : base(c)
		{
			_mjpegDisplay = new ScalableImageView(c, propMode);
			Initialize(_mjpegDisplay, portraitOrient);	
		}

		public MjpegVisualizer(Context c, SaveProportionsMode propMode, bool portraitOrient, MiniatureView miniature) : base(c)
		{
		    _mjpegDisplay = new ScalableImageView(c, propMode);
            ZoomingController = new ZoomController(c, _mjpegDisplay, miniature);
            Initialize(ZoomingController, portraitOrient);
		}

	    private void Initialize(View view, bool portraitOrient)
		{
            PortraitOrientation = portraitOrient;
			AddView(view);
		}

        public override void ProcessIndependentRawFrame(RawFrame rawFrame, bool needToTransform)
        {
            var actualFrameSize = SetVideoFrame(rawFrame);
            // An empty size means decoding failed and was logged, so nothing else is updated for
            // this frame.
            if (actualFrameSize == System.Drawing.Size.Empty) 
                return;
            SetMjpegDisplayContentMode(actualFrameSize);
            _outputFrameInfo.SetFrameSize(actualFrameSize);
            RaiseFrameDrawnEvent(_outputFrameInfo);

            if (ZoomingController != null) 
                SetZoomControllerParams(actualFrameSize);
        }

	    public override string GetDecoderStatistics()
	    {
	        return string.Format("{0} {1}x{2}", "Mjpeg", _outputFrameInfo.FrameSize.Width, _outputFrameInfo.FrameSize.Height);
	    }

		public System.Drawing.Size GetSize()
		{
            // Falls back to 1x1 before layout gives a non-zero size, so callers never get a zero
            // dimension.
            return Width != 0 && Height != 0 ? new System.Drawing.Size(Width, Height) : new System.Drawing.Size(1, 1);
		}

        public override void UpdateVisualizerSize(System.Drawing.Size size)
        {
            base.UpdateVisualizerSize(size);
            if (ZoomingController != null)
                ZoomingController.SetInitOffsetParams(size);
        }

        public override void SetDisplayContentMode(double widthOnHeightFrameRatio)
        {
            if (_mjpegDisplay != null) 
                _mjpegDisplay.SetDisplayContentMode(widthOnHeightFrameRatio);
        }

        private void SetZoomControllerParams(System.Drawing.Size decodedFrameSize)
        {
            ZoomingController.SetFrameSize(decodedFrameSize);
            ZoomingController.SetDisplayParamsIfNeed(Width, Height);
            // Initial offsets are set once, on the first frame after the view has a non-zero size;
            // later resizes go through UpdateVisualizerSize.
            if (_initializeZoomController == false && Width > 0 && Height > 0)
            {
                ZoomingController.SetInitOffsetParams(new System.Drawing.Size(Width, Height));
                _initializeZoomController = true;
            }
        }

        private System.Drawing.Size SetVideoFrame(RawFrame rawFrame)
		{ 
			try
			{
                // Decodes with the display's current width and height as targets; the size
                // returned is that of the decoded bitmap.
                using (var bitmap = BitmapHelper.DecodeBitmapFromArray(rawFrame.Data, _mjpegDisplay.Width, _mjpegDisplay.Height))
                {
                    _mjpegDisplay.SetImageBitmap(bitmap);
                    return new System.Drawing.Size(bitmap.Width, bitmap.Height);
                }
			}
			catch (Exception e)
			{
                ApplicationManager.Log.LogError(e, "", "MjpegDisplay, decode and set bitmap", true);
			}
            return System.Drawing.Size.Empty;
		}

        private void SetMjpegDisplayContentMode(System.Drawing.Size frameFize)
        {
            // A 1280x720 frame gives 1280 / 720.0, about 1.78.
            SetDisplayContentMode(frameFize.Width / (double)frameFize.Height);
        }
	}
}
