using System;
using System.Threading;
using Common.Helpers;
using Common.Util;
using Brirarel.UIControls.Additional;
using Brirarel.UIControls.Containers;
using Manager;

namespace Brirarel.Util
{
    /// <summary>
    /// MJPEG frame pump of one stream: a background thread polls the source and posts each frame
    /// to the UI thread, at most two passes pending at a time. While no frame comes the waiting
    /// state is reported: the load indicator after WaitConnectionTimeout, the no-connection label
    /// after LostConnectionTimeout.
    /// </summary>
    public class MjpegPlayer
    {
        private readonly RunOnUiThread _runOnUiThread;
        private PumpStatus _status;

        public Action<RawFrame, IRawFrameProvider> FrameReceived;
        public Action<WaitingVideoComponentStat> ChangeNoVideoComponentState;

        public MjpegPlayer(RunOnUiThread runOnUiThread)
        {
            _runOnUiThread = runOnUiThread;
        }

        /// <summary>
        /// Stops the pump of the previous source, if any, and starts one for this source.
        /// </summary>
        public void Start(IRawFrameProvider frameProvider)
        {
            Stop();
            var status = new PumpStatus();
            _status = status;
            new Thread(() => DrawingFrames(frameProvider, status), 150 * 1024)
            {
                Name = "MjpegPlayerThread",
                IsBackground = true
            }.Start();
        }

        /// <summary>
        /// Passes already posted to the UI thread draw nothing after this.
        /// </summary>
        public void Stop()
        {
            var status = _status;
            if (status != null)
                status.Active = false;
            _status = null;
        }

        private void DrawingFrames(IRawFrameProvider frameProvider, PumpStatus status)
        {
            try
            {
                var signalQueue = new DataQueue<object>(16);
                while (status.Active)
                {
                    if (signalQueue.Count > 1 || status.NoFramesToDraw)
                    {
                        status.NoFramesToDraw = false;
                        Thread.Sleep(5);
                        continue;
                    }
                    signalQueue.Enqueue(new object());
                    _runOnUiThread(() => DoOnUiThread(frameProvider, status, signalQueue));
                }
            }
            catch (Exception e)
            {
                ApplicationManager.Log.LogError(e, "3b0e8a52-7c1f-4f0e-b6a4-51c9d2e7a804", "MjpegPlayer.DrawingFrames", true);
            }
        }

        private void DoOnUiThread(IRawFrameProvider frameProvider, PumpStatus status, IQueueReader<object> signalQueue)
        {
            try
            {
                if (!status.Active)
                    return;
                RawFrame frame = frameProvider.GetRawFrame(0);
                if (frame != null)
                {
                    var handler = FrameReceived;
                    if (handler != null)
                        handler(frame, frameProvider);
                }
                else
                {
                    status.NoFramesToDraw = true;
                    ReportWaitingState(frameProvider);
                }
            }
            catch (Exception e)
            {
                ApplicationManager.Log.LogError(e, "a7c5e0d9-2b64-4e1f-8d3a-0f6b9c1e2d47", "MjpegPlayer.DoOnUiThread", true);
            }
            finally
            {
                signalQueue.Dequeue();
            }
        }

        private void ReportWaitingState(IRawFrameProvider frameProvider)
        {
            var seconds = (DateTime.UtcNow - frameProvider.GetLastFrameTimestamp()).TotalSeconds;
            if (seconds < ApplicationManager.WaitConnectionTimeout)
                return;
            var handler = ChangeNoVideoComponentState;
            if (handler != null)
                handler(seconds < ApplicationManager.LostConnectionTimeout
                            ? WaitingVideoComponentStat.LoadIndicator
                            : WaitingVideoComponentStat.NoConnectLabel);
        }

        private sealed class PumpStatus
        {
            public volatile bool Active = true;
            public volatile bool NoFramesToDraw;
        }
    }
}
