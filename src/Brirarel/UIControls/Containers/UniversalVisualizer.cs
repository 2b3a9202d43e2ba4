/*
 * Stacks the video layers of a player view: an MJPEG visualizer kept for the view's lifetime, an
 * H264 visualizer rebuilt for each H264 stream, and an optional miniature. Zoom, touch, size and
 * statistics calls go to whichever visualizer is active. Drawn-frame, click and decoder-resource
 * events from the children are raised again through this object's delegates. PrepareToPlayVideo
 * runs before each stream, and Clear(true) detaches the handlers and stops the miniature. While an
 * H264 visualizer exists, the MJPEG layer is shown as raw MJPEG frames arrive and hidden once a
 * frame is drawn.
 */
using System;
using System.Drawing;
using Android.Content;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Common.Util;
using Brirarel.UIControls.Additional;
using Brirarel.Util;
using Manager;

namespace Brirarel.UIControls.Containers
{
	public sealed class UniversalVisualizer : FrameLayout
	{
		public Action<OutputFrameInfo> FrameDrawn;
		public Action NotEnoughReourcesForDecoding;
		public Action OnClick;
		public VideoStreamFormat VideoFormat { get; private set; }

		private readonly RunOnUiThread _runOnUiThread;
		private readonly Context _context;
		private readonly MjpegVisualizer _mjpegVisualizer;
		private H264Visualizer _h264Visualizer;
		private Visualizer _activeVisualizer;
		private MiniatureView _miniature;

		public UniversalVisualizer(Context c, SaveProportionsMode proportionsMode, RunOnUiThread runOnUiThread, bool portraitOrient, bool useMiniature = false) : base(c)
		{
			// The miniature is built first because the MJPEG visualizer takes it, and it is added
			// after that visualizer so it sits above the video.
			if(useMiniature)
				_miniature = new MiniatureView(c, runOnUiThread);				

			_mjpegVisualizer = useMiniature
			                   	? new MjpegVisualizer(c, proportionsMode, portraitOrient, _miniature)
			                   	: new MjpegVisualizer(c, proportionsMode, portraitOrient);
			AddView(_mjpegVisualizer);
			if(useMiniature)
				AddView(_miniature);

			_activeVisualizer = _mjpegVisualizer;
			_runOnUiThread = runOnUiThread;
			_context = c;
		}

		public void PrepareToPlayVideo(VideoStreamFormat videoFormat, bool portraitOrient)
		{
			VideoFormat = videoFormat;

			// After Reset, the miniature must be initialised again for the new stream.
			if(_miniature != null)
				_miniature.Reset();

			// Any previous H264 visualizer is cleared with its resources released and removed, so
			// each H264 stream gets a new one.
			ClearH264VisualizerIfNeed(true);			

			if(videoFormat == VideoStreamFormat.H264)
			{
				_h264Visualizer = new H264Visualizer(_context, _runOnUiThread, portraitOrient, _miniature);
				_activeVisualizer = _h264Visualizer;
				// Inserted at index 0 so it lies beneath the MJPEG view and the miniature.
				AddView(_h264Visualizer, 0);
			}
			if(videoFormat == VideoStreamFormat.MJPEG)
				_activeVisualizer = _mjpegVisualizer;

			// The MJPEG view outlives a stream switch, so its handlers are detached before they
			// are attached again.
			SetVisualizersEventHeandlers(videoFormat);
		}

		public void UpdateVisualizerSize(Size size)
		{
			_activeVisualizer.UpdateVisualizerSize(size);
		}

		public void ProcessRawMjpegFrame(RawFrame rawFrame, bool needToTransform)
		{
			// Both visualizers receive the frame, and the MJPEG layer is made visible again even
			// if a drawn frame hid it earlier.
			if(_mjpegVisualizer != null)
			{
				if (_mjpegVisualizer.Visibility == ViewStates.Invisible)
					_mjpegVisualizer.Visibility = ViewStates.Visible;

				_mjpegVisualizer.ProcessIndependentRawFrame(rawFrame, needToTransform);
			}

			if(_h264Visualizer != null)
				_h264Visualizer.ProcessIndependentRawFrame(rawFrame, needToTransform);
		}

		public void SetRawH264FrameDataSource(IRawFrameProvider dataSource)
		{
			// Requires PrepareToPlayVideo with H264 first, because _h264Visualizer is otherwise
			// null.
			_h264Visualizer.SetRawFrameDataSource(dataSource);
		}

		public void SetDisplayContentMode(double imageFrameProp)
		{
			_mjpegVisualizer.SetDisplayContentMode(imageFrameProp);
		}

		public void StepZoom(bool zoomIn)
		{
			_activeVisualizer.StepZoom(zoomIn);
		}

		public void SetTouchListener(IOnTouchListener listener)
		{
			_activeVisualizer.SetTouchListener(listener);
		}

		public void OnTouch(MotionEvent e)
		{
			_activeVisualizer.OnTouch(e);
		}

		public string GetDecoderStatistics()
		{
			return _activeVisualizer.GetDecoderStatistics();
		}

		/// <summary>
		/// With releaseResources false, the children are only cleared and keep their handlers and
		/// views. With true, the H264 view is removed and nulled, handlers are detached and the
		/// miniature's controller is stopped.
		/// </summary>
		public void Clear(bool releaseResources)
		{
			ClearH264VisualizerIfNeed(releaseResources);

			_mjpegVisualizer.Clear(releaseResources);
			if(releaseResources)
			{
				_mjpegVisualizer.FrameDrawn -= FrameDrow;
				_mjpegVisualizer.OnClick -= RaiseClickEvent;

				if(_miniature != null)
					_miniature.Stop();
			}
		}

		private void ClearH264VisualizerIfNeed(bool releaseResources)
		{
			if(_h264Visualizer == null)
				return;	

			_h264Visualizer.Clear(releaseResources);
			if(releaseResources)
			{
				_h264Visualizer.FrameDrawn -= FrameDrow;
				_h264Visualizer.OnClick -= RaiseClickEvent;
				_h264Visualizer.NotEnoughReourcesForDecoding -= RaiseNotEnoughResourcesForDecoding;

				RemoveView(_h264Visualizer);
				_h264Visualizer = null;
			}
		}

		private void FrameDrow(OutputFrameInfo frameInfo)
		{
			RaiseFrameDrawnEvent(frameInfo);

			try
			{
				// Handles drawn frames from either visualizer. While an H264 visualizer exists, a
				// visible MJPEG layer is hidden on the UI thread so the H264 picture beneath it
				// shows.
				if(_h264Visualizer != null && _mjpegVisualizer.Visibility == ViewStates.Visible)
				{
					_runOnUiThread(SetMjpegVisualzerInvisible);
				}
			}
			catch(Exception e)
			{
				ApplicationManager.Log.LogError(e, "", "UniversalVisualizer.FrameDrow", true);
			}
		}

		private void SetMjpegVisualzerInvisible()
		{
			try
			{
				_mjpegVisualizer.Visibility = ViewStates.Invisible;
			}
			catch(Exception e)
			{
				ApplicationManager.Log.LogError(e, "", "UniversalVisualizer.SetMjpegVisualzerInvisible", true);
			}
		}

		private void SetVisualizersEventHeandlers(VideoStreamFormat videoFormat)
		{
			if(videoFormat == VideoStreamFormat.MJPEG)
			{
				_mjpegVisualizer.FrameDrawn -= FrameDrow;
				_mjpegVisualizer.OnClick -= RaiseClickEvent;
				_mjpegVisualizer.FrameDrawn += FrameDrow;
				_mjpegVisualizer.OnClick += RaiseClickEvent;
			}
			else
			{
				// A new H264 visualizer has no handlers from this object yet, so they are attached
				// without detaching first.
				_h264Visualizer.FrameDrawn += FrameDrow;
				_h264Visualizer.OnClick += RaiseClickEvent;
				_h264Visualizer.NotEnoughReourcesForDecoding += RaiseNotEnoughResourcesForDecoding;
			}
		}

		private void RaiseFrameDrawnEvent(OutputFrameInfo frameInfo)
		{
			// The delegate is copied first so that an unsubscribe between the null check and the
			// call cannot leave the call on null.
			var handler = FrameDrawn;
			if(handler != null)
				handler(frameInfo);
		}

		private void RaiseNotEnoughResourcesForDecoding()
		{
			var handler = NotEnoughReourcesForDecoding;
			if(handler != null)
				handler();
		}

		private void RaiseClickEvent()
		{
			var handler = OnClick;
			if(handler != null)
				handler();
		}
	}
}
