/*
 * Hosts one video display in a black, full-size frame: a visualizer that decodes and draws frames,
 * a waiting overlay that shows either a spinner or a no-connection caption, and an optional debug
 * text panel. When the options mark the view as empty, only the flags are stored and no child
 * views are created, so methods that use the visualizer without a check must not be called then.
 * SetEventHeandlers connects the visualizer's click, frame-drawn and resource events to this view,
 * and Clear(true) disconnects them. Each drawn frame is forwarded to subscribers, hides the
 * waiting overlay on the UI thread and, in debug mode, feeds draw-timing statistics.
 */
using System;
using System.Drawing;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Common.Statistics;
using Common.Util;
using Localization;
using Brirarel.UIControls.Additional;
using Manager;
using Brirarel.Util;


namespace Brirarel.UIControls.Containers
{
    public class VideoViewBase : FrameLayout
    {
        /// <summary>
        /// Public delegate fields: assigning with = replaces every earlier handler, while += adds
        /// another.
        /// </summary>
        public Action<OutputFrameInfo> OutputFrameInfoReceived;

        public Action OnClick;

        public Action NotEnoughReourcesForDecoding;

        private readonly RunOnUiThread _runOnUiThread;

        /// <summary>
        /// Gets a timestamp for each drawn frame in debug mode; its Min, Avg and Max are shown as
        /// draw times in milliseconds.
        /// </summary>
        private readonly DateTimeFlowStatistics _drawStatistics = new DateTimeFlowStatistics(5000.0, 5);

        private readonly UniversalVisualizer _visualizer;

        private readonly DebugInfoView _debugInfoView;

        private readonly WaitingVideoComponent _waitingVideoComponent;

        /// <summary>
        /// When true, _visualizer, _waitingVideoComponent and _debugInfoView all stay null.
        /// </summary>
        private readonly bool _isEmpty;

        private readonly bool _showDebugInfo;

        /// <summary>
        /// Starts at DateTime.MinValue, so the first debug update always passes the 1500 ms
        /// throttle.
        /// </summary>
        private DateTime _timeForStatistic;

        /// <summary>
        /// Kept only so FrameDrawn can read frame statistics text for the debug panel; it is null
        /// until SetRawFrameDataSource runs.
        /// </summary>
        private IRawFrameProvider _dataProvider;

        public VideoViewBase(Context c, VideoViewCreationOptions opt)
            : base(c)
        {
            _runOnUiThread = opt.RunOnMainThread;
            _isEmpty = opt.IsEmpty;
            _showDebugInfo = opt.ShowDebugInfo;
            // An empty view ends here with no children; Initialize then adds nothing.
            if (_isEmpty)
                return;
            _visualizer = new UniversalVisualizer(c, opt.ProportionsMode, opt.RunOnMainThread, opt.PortraitOrientation, opt.UseMiniature);
            _waitingVideoComponent = new WaitingVideoComponent(c);
            if (_showDebugInfo)
                _debugInfoView = new DebugInfoView(c);
        }

        public Common.Helpers.VideoStreamFormat GetVideoFormat()
        {
            return _visualizer.VideoFormat;
        }

        public void SetRawFrameDataSource(IRawFrameProvider dataSource)
        {
            _dataProvider = dataSource;
            _visualizer.SetRawH264FrameDataSource(dataSource);
        }

        public virtual void PrepareToPlayVideo(Common.Helpers.VideoStreamFormat videoFormat, bool portraitOrient)
        {
            if (!_isEmpty)
            {
                _visualizer.PrepareToPlayVideo(videoFormat, portraitOrient);
                ChangeNoVideoComponentState(WaitingVideoComponentStat.LoadIndicator);
            }
        }

        protected virtual void ChangeZoomControlsVisibility(bool visible)
        {
        }

        public virtual void Clear(bool releaseResources)
        {
            // Clear(false) only clears the visualizer and keeps the event handlers attached; only
            // Clear(true) also removes them.
            _visualizer.Clear(releaseResources);
            if (!releaseResources)
                return;
            // Removing a method-group handler works because delegates with the same target and
            // method compare equal.
            _visualizer.OnClick -= RaiseClickAction;
            _visualizer.FrameDrawn -= FrameDrawn;
            _visualizer.NotEnoughReourcesForDecoding -= RaiseNotEnoughResourcesForDecoding;
        }

        public virtual void UpdateVisualizerSize(Size size)
        {
            _visualizer.UpdateVisualizerSize(size);
        }

        public void ProcessRawMjpegFrame(Common.Helpers.RawFrame frame, bool needToTransform)
        {
            _visualizer.ProcessRawMjpegFrame(frame, needToTransform);
        }

        protected void StepZoom(bool zoomIn)
        {
            try
            {
                _visualizer.StepZoom(zoomIn);
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "4cf2e4da-0c19-4b52-af56-56a298f1f428", "VideoView StepZoom", true);
                // Rethrows after logging, so the caller still gets the exception; the full-screen
                // OnTouch catches it for touches.
                throw;
            }
        }

        protected void ProcessOnTouch(MotionEvent e)
        {
            try
            {
                _visualizer.OnTouch(e);
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "7cdc4f6e-8649-4c2f-a59a-8d200bacd224", "VideoView ProcessOnTouch ", true);
                throw;
            }
        }

        public virtual void Initialize()
        {
            SetContainersParams();
            // Layout parameters and the black background are applied even for an empty view, which
            // has no visualizer to add.
            if (_visualizer != null)
                AddViews();
        }

        public virtual void SetEventHeandlers()
        {
            // Each call adds another subscription, so calling this twice makes every event run its
            // handler twice.
            _visualizer.OnClick += RaiseClickAction;
            _visualizer.FrameDrawn += FrameDrawn;
            _visualizer.NotEnoughReourcesForDecoding += RaiseNotEnoughResourcesForDecoding;
        }

        public void SetDisplayOnTouchListener(View.IOnTouchListener listener)
        {
            _visualizer.SetTouchListener(listener);
        }

        public void SetDisplayContentMode(double imageFrameProp)
        {
            _visualizer.SetDisplayContentMode(imageFrameProp);
        }

        public virtual void HideNoVideoComponent()
        {
            ChangeNoVideoComponentState(WaitingVideoComponentStat.Hidden);
        }

        public virtual void ChangeNoVideoComponentState(WaitingVideoComponentStat stat)
        {
            if (!_isEmpty)
                _waitingVideoComponent.ChangeState(stat);
        }

        public void ShowDebugInformationIfNeed(string info)
        {
            if (!_showDebugInfo)
                return;
            // Updates are throttled: if the last update was 1000 ms ago the method returns, and at
            // 1500 ms or more it continues.
            if (DateTime.UtcNow.Subtract(_timeForStatistic).TotalMilliseconds < 1500.0)
                return;
            // Fps is derived from the average draw interval, for example Avg 40 ms gives 1000 / 40
            // = 25.0.
            if (_drawStatistics.IsStatisticsActual(5000))
                info += string.Format(Environment.NewLine + "Draw(ms) {0:00} /{1:00} /{2:000} Fps {3:0.0}", _drawStatistics.Min, _drawStatistics.Avg, _drawStatistics.Max, 1000.0 / _drawStatistics.Avg);
            info = info + Environment.NewLine + _visualizer.GetDecoderStatistics();
            // The timestamp is taken before the UI post, so the next throttle window starts now
            // and not when the panel repaints.
            _timeForStatistic = DateTime.UtcNow;
            // The debug panel changes go through the UI-thread delegate; the closure captures the
            // fully built info string.
            _runOnUiThread(delegate
            {
                _debugInfoView.ShowDebugInformation(info);
            });
        }

        protected void RaiseClickAction()
        {
            if (OnClick != null)
                OnClick();
        }

        protected void RaiseNotEnoughResourcesForDecoding()
        {
            if (NotEnoughReourcesForDecoding != null)
                NotEnoughReourcesForDecoding();
        }

        protected virtual void FrameDrawn(OutputFrameInfo info)
        {
            RaiseOutputFrameInfoReceived(info);
            // Checking the locked state first avoids posting a hide to the UI thread for every
            // frame once the overlay is already hidden.
            if (_waitingVideoComponent.IsVisible())
                _runOnUiThread(HideNoVideoComponent);
            if (!_showDebugInfo)
                return;
            _drawStatistics.Add(DateTime.UtcNow);
            // Without a data source the statistics are still collected, but nothing is displayed.
            if (_dataProvider != null)
                ShowDebugInformationIfNeed(_dataProvider.GetFrameStatictic());
        }

        private void SetContainersParams()
        {
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            SetBackgroundColor(Android.Graphics.Color.Black);
        }

        private void AddViews()
        {
            // Add order sets the drawing order in this frame: video at the bottom, the waiting
            // overlay above it, and the debug text on top.
            AddView(_visualizer);
            AddView(_waitingVideoComponent);
            if (_showDebugInfo)
                AddView(_debugInfoView);
        }

        private void RaiseOutputFrameInfoReceived(OutputFrameInfo info)
        {
            if (OutputFrameInfoReceived != null)
                OutputFrameInfoReceived(info);
        }
    }
}
