/*
 * Polls the application manager's real-time miniature stream for frames on a dedicated background
 * thread and hands each frame to the FrameReceived callback. That callback runs on that thread,
 * not the UI thread. The constructor starts the stream and the thread, and Clear ends both. Two
 * volatile flags are the only state shared between the caller and the thread.
 */
using System;
using System.Threading;
using Common.Helpers;
using Manager;

namespace Brirarel.UIControls.Additional
{
    public class MiniatureViewController
    {
        private readonly ActiveCamera _activeCamera;
        /// <summary>
        /// Set by Clear on the caller's thread and read by the polling loop, hence volatile.
        /// </summary>
        private volatile bool _terminated;
        private volatile bool _noFramesToDrow;

        public Action<RawFrame> FrameReceived;

        public MiniatureViewController(double miniatureWidth, double miniatureHeight)
        {
            _activeCamera = ApplicationManager.StartRealTimeMiniature(miniatureWidth, miniatureHeight);

            // Without an active camera no thread is started, so FrameReceived never fires.
            if (_activeCamera == null)
                return;
                
            // A 150 KB stack size is requested for the thread; IsBackground keeps the thread from
            // holding the process open.
            var drawingThread = new Thread(DrawingFrames, 150 * 1024)
            {
                Name = "MiniatureDrawingThread", 
                IsBackground = true
            };
            
            drawingThread.Start();
        }

        public void Clear()
        {
            _terminated = true;
            ApplicationManager.StopCamera(ApplicationManager.GetCameraFullscreenId(), VideoMode.RealTimeMiniature);
        }

        /// <summary>
        /// Loops until Clear sets _terminated. When the previous poll returned no frame, it clears
        /// the flag and sleeps 5 ms before polling again. Any exception ends the loop and is
        /// logged.
        /// </summary>
        private void DrawingFrames()
        {
            try
            {
                while (!_terminated)
                {
                    if (_noFramesToDrow)
                    {
                        _noFramesToDrow = false;
                        Thread.Sleep(5);
                    }
                    else
                    {
                        ProcessRawFrame(_activeCamera.GetRawFrame(0));
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationManager.Log.LogError(e, "", "DrawingFramesMiniature", true);
            }
        }

        private void ProcessRawFrame(RawFrame frame)
        {
            if (frame != null)
            {
                RaiseFrameReceivedEvent(frame);
            }
            else
            {
                _noFramesToDrow = true;
            }
        }

        private void RaiseFrameReceivedEvent(RawFrame frame)
        {
            // The delegate is copied to a local so a concurrent unsubscribe cannot leave it null
            // between the check and the call.
            var handler = FrameReceived;
            if (handler != null) handler(frame);
        }
    }
}
