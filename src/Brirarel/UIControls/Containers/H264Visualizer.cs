/*
 * Shows an H.264 stream by linking a decoder helper to a surface view wrapped in a zoom
 * controller, which is the only child added to the container. When the surface view reports its
 * surface, the surface goes to the decoder; when the surface is destroyed, the decoder is cleared
 * with release. The decoder pulls frames from the source given to SetRawFrameDataSource and
 * reports drawn frames and frame resolution, which update the zoom controller and raise the base
 * frame-drawn event. Clear with true also unhooks all these handlers.
 */
using Android.Content;
using Android.Views;
using Common.Helpers;
using Common.Util;
using Brirarel.Util;
using Brirarel.Util.H264;
using Brirarel.UIControls.Additional;

namespace Brirarel.UIControls.Containers
{
    public sealed class H264Visualizer : Visualizer
    {
        private readonly RunOnUiThread _runOnUiThread;
        private readonly H264DecoderHelper _decoderHelper;
        private readonly H264SurfaceView _h264SurfaceView;

        public H264Visualizer(Context c, RunOnUiThread runOnUiThread, bool portraitOrientation, MiniatureView miniature)
            : base(c)
        {
            PortraitOrientation = portraitOrientation;
            _runOnUiThread = runOnUiThread;
            _decoderHelper = CreateH264DecoderHelper();
            _h264SurfaceView = CreateH264SurfaceView(c);
            
            ZoomingController = new ZoomController(c, _h264SurfaceView, miniature);
            AddView(ZoomingController);    
        }

        /// <summary>
        /// Independent frames only feed the zoom controller's miniature here; decoding goes through
        /// the frame source set in SetRawFrameDataSource.
        /// </summary>
        public override void ProcessIndependentRawFrame(RawFrame rawFrame, bool needToTransform)
        {
            ZoomingController.SetMiniatureFrame(rawFrame);
        }

        public override void Clear(bool releaseResources)
        {
            // With releaseResources false the decoder is cleared but the surface view and all
            // event handlers stay attached, so the visualizer can be reused.
            base.Clear(releaseResources);
            ClearDecoderHelper(releaseResources);
            ClearH264SurfaceView(releaseResources);
        }

        public override void SetRawFrameDataSource(IRawFrameProvider dataSource)
        {
            _decoderHelper.SetRawFrameDataSource(dataSource);
        }

        public override string GetDecoderStatistics()
        {
            // Reports the frame size held by the zoom controller, e.g. "H.264 1280x720".
            return string.Format("{0} {1}x{2}", "H.264", ZoomingController.FrameSize.Width, ZoomingController.FrameSize.Height);
        }

        public override void UpdateVisualizerSize(System.Drawing.Size size)
        {
            base.UpdateVisualizerSize(size);
            // Offset setup is posted through the UI-thread delegate rather than run on the calling
            // thread.
            _runOnUiThread.Invoke(() => ZoomingController.SetInitOffsetParams(size));
        }

        private H264SurfaceView CreateH264SurfaceView(Context c)
        {
            var view = new H264SurfaceView(c);
            view.SurfaceCreatedEvent += SetSurface;
            view.SurfaceDestroyedEvent += ReleaseDecoderHelper;
            return view;
        }

        private H264DecoderHelper CreateH264DecoderHelper()
        {
            var dh = new H264DecoderHelper();
            dh.OnFrameDrawn += OnFrameDrawn;
            dh.FrameResolutionReceived += FrameResolutionReceive;
            dh.NotEnoughReourcesForDecoding += RaiseNotEnoughResourcesForDecoding;
            return dh;
        }

        private void SetSurface(Android.Views.Surface surface)
        {
            _decoderHelper.SetSurface(surface);
        }

        private void ReleaseDecoderHelper()
        {
            // Runs on SurfaceDestroyedEvent and always clears with release.
            _decoderHelper.Clear(true);
        }

        private void ClearDecoderHelper(bool releaseResources)
        {
            _decoderHelper.Clear(releaseResources);
            if (releaseResources == false) return;
            _decoderHelper.OnFrameDrawn -= OnFrameDrawn;
            _decoderHelper.FrameResolutionReceived -= FrameResolutionReceive;
            _decoderHelper.NotEnoughReourcesForDecoding -= RaiseNotEnoughResourcesForDecoding;
        }

        private void ClearH264SurfaceView(bool releaseResources)
        {
            if (releaseResources == false) return;
            _h264SurfaceView.Clear();
            _h264SurfaceView.SurfaceCreatedEvent -= SetSurface;
            _h264SurfaceView.SurfaceDestroyedEvent -= ReleaseDecoderHelper;
        }

        private void FrameResolutionReceive(System.Drawing.Size frameResolution)
        {
            ZoomingController.SetFrameSize(frameResolution);
            // Recomputes zoom offsets for the new frame size using the container's current width
            // and height.
            UpdateVisualizerSize(new System.Drawing.Size(Width, Height));
        }

        private void OnFrameDrawn(OutputFrameInfo outputInfo)
        {
            RaiseFrameDrawnEvent(outputInfo);
            // Called after every drawn frame with the container's current size.
            ZoomingController.SetDisplayParamsIfNeed(Width, Height);
        }
    }
}
