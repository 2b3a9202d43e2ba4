/*
 * Drives a multi-picture camera grid by starting MultiPictureRT streams for the cameras in the
 * current view, pumping frames to the UI, and stopping those streams while keeping each camera's
 * last frame. StartUserCameras starts the missing streams and then launches a background pump
 * thread tagged with a generation number. The pump puts a token into a queue and posts
 * DoOnUiThread, which collects frames under ApplicationManager.LockObj, calls DrawFrame and
 * removes the token. StopUserCameras stops the streams and sets _terminated, which ends the pump
 * loop. ReConnectCameras restarts streams at a new size when the snapped container resolution
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Common.Helpers;
using Common.Util;
using Brirarel.Util;
using Manager;

namespace Brirarel.Models
{
    internal class MultiPictureModel
    {
        /// <summary>
        /// Supplied by the caller to run an action on the UI thread; every draw pass and
        /// waiting-indicator update goes through it.
        /// </summary>
        public delegate void RunOnUiThread(Action action);

        /// <summary>
        /// Receives the camera id and true while the camera's silence is still shorter than
        /// LostConnectionTimeout, or false once it reaches that limit.
        /// </summary>
        public Action<Guid, bool> ShowWaitingVideoComponent;
        /// <summary>
        /// Called on the UI thread once for each camera that has a frame in the current pass.
        /// </summary>
        public Action<RawFrame, ActiveCamera> DrawFrame;

        private readonly ApplicationSettings _applicationSettings;
        private readonly RunOnUiThread _runOnUiThread;

        /// <summary>
        /// Set by a UI pass that found no frames; the pump clears it and sleeps 5 ms instead of
        /// posting again at once.
        /// </summary>
        private volatile bool _noFramesToDrow;
        private volatile bool _terminated;
        /// <summary>
        /// Raised by each StartUserCameras call; a pump thread keeps running only while its
        /// captured value still matches.
        /// </summary>
        private volatile int _pumpGeneration;

        public MultiPictureModel(ApplicationSettings settings, RunOnUiThread runOnUiThread)
        {
            _applicationSettings = settings;
            _runOnUiThread = runOnUiThread;
        }

        public void StartUserCameras(Size containerSize)
        {
            try
            {
                // Loads servers and views from config storage only when the server list is empty.
                LoadUserDataIfNeed();

                lock (ApplicationManager.LockObj)
                {
                    Greed greedView = ApplicationManager.View.GreedView;
                    // Walks every slot index of the grid type; indexes missing from View.Dict are
                    // empty slots and are skipped.
                    for (int i = 0; i < GridTypesHelper.TypeCapacity(greedView); i++)
                    {
                        if (!ApplicationManager.View.Dict.ContainsKey(i))
                            continue;

                        ActiveCamera activeCamera = ApplicationManager.GetActiveCameraIfExist(ApplicationManager.View.Dict[i], VideoMode.MultiPictureRT);
                        // A camera that already streams in MultiPictureRT mode is not started a
                        // second time.
                        if (activeCamera != null)
                            continue;

                        ApplicationManager.StartCamera(ApplicationManager.View.Dict[i], containerSize, StreamType.Mobile, VideoMode.MultiPictureRT);
                    }
                }

                // Must be cleared before the pump starts, or a pump started after StopUserCameras
                // would exit on its first check.
                _terminated = false;
                // Each call starts a new pump thread; a previous one exits once StopUserCameras
                // sets _terminated or a newer pump thread has started.
                var generation = ++_pumpGeneration;
                // Uses a 150 KB stack, and runs as a background thread so it does not keep the
                // process alive.
                new Thread(() => GettingFrames(generation), 1024 * 150) { Name = "GettingFramesStream", IsBackground = true }.Start();
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", " StartUserCameras" );
            }
        }

        public void StopUserCameras()
        {
            try 
            {
                var camerasToRemove = new List<Guid>() {  };
                lock (ApplicationManager.LockObj)
                {
                    foreach (var activeCamera in ApplicationManager.ActiveCameras)
                    {
                        // The last frame of every active camera is saved into LastFrames, whatever
                        // its mode, and replaces any earlier entry for that id.
                        var lastFrame = activeCamera.GetRawFrameCopy();
                        if (lastFrame != null)
                        {
                            if (AndroidApplicationManager.LastFrames.ContainsKey(activeCamera.Id))
                                AndroidApplicationManager.LastFrames[activeCamera.Id] = lastFrame;
                            else
                                AndroidApplicationManager.LastFrames.Add(activeCamera.Id, lastFrame);
                        }
                        if (activeCamera.Mode == VideoMode.MultiPictureRT)
                            camerasToRemove.Add(activeCamera.Id);
                    }
                }
                // Stop calls are made after the lock is released, working from the ids collected
                // inside it.
                foreach (var guid in camerasToRemove)
                    ApplicationManager.StopCamera(guid, VideoMode.MultiPictureRT);

                // The pump notices this flag at its next loop check and exits.
                _terminated = true;
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", " StopUserCameras");
            }
        }

        public void ReConnectCameras(Size containerSize)
        {
            int oldWidth, oldHeight;
            Guid[] toStop;
            lock (ApplicationManager.LockObj)
            {
                // The first active camera's size stands for the old resolution; it is 0x0 when no
                // camera is active.
                oldWidth = ApplicationManager.ActiveCameras.ElementAtOrDefault(0) == null ? 0 : (int) ApplicationManager.ActiveCameras[0].Width;
                oldHeight = ApplicationManager.ActiveCameras.ElementAtOrDefault(0) == null ? 0 : (int) ApplicationManager.ActiveCameras[0].Height;
                // Snapshot of the active ids taken under the lock, so the later stop loop does not
                // walk the live list.
                toStop = new Guid[ApplicationManager.ActiveCameras.Count];
                for (int i = 0; i < ApplicationManager.ActiveCameras.Count; i++)
                    toStop[i] = ApplicationManager.ActiveCameras[i].Id;
            }

            int width = containerSize.Width;
            int height = containerSize.Height;

            // Both sizes are snapped with NearestResolution, so the comparison below is made
            // between snapped values.
            NearestResolution.GetNearestResolution(ref oldWidth, ref oldHeight);
            NearestResolution.GetNearestResolution(ref width, ref height);
            var wantedSize = new Size(width, height);

            lock (ApplicationManager.LockObj)
            {
                var userView = ApplicationManager.View;
                // Cameras newly in the view but not yet streaming in this mode are started at the
                // new size first.
                foreach (Guid id in userView.Dict.Values.Where( id=> ApplicationManager.GetActiveCameraIfExist(id, VideoMode.MultiPictureRT) == null))
                    ApplicationManager.StartCamera(id, wantedSize, StreamType.Mobile, VideoMode.MultiPictureRT);

                // With an unchanged snapped size, only cameras that left the view are stopped.
                // Otherwise every previously active camera is stopped, and those still in the view
                // restart at wantedSize.
                if (oldWidth == width && oldHeight == height)
                {
                    foreach (Guid id in toStop.Where(id => !userView.Dict.ContainsValue(id)))
                        ApplicationManager.StopCamera(id, VideoMode.MultiPictureRT);
                }
                else
                    foreach (Guid id in toStop)
                    {
                        ApplicationManager.StopCamera(id, VideoMode.MultiPictureRT);
                        if (userView.Dict.ContainsValue(id))
                            ApplicationManager.StartCamera(id, wantedSize, StreamType.Mobile, VideoMode.MultiPictureRT);
                    }
            }

        }

        public bool IsFullscreen()
        {
            return _applicationSettings.FullScreenMode;
        }

        public int GetWaitConnectionTime()
        {
            return ApplicationManager.WaitConnectionTimeout;
        }

        public int GetLostConnectionTime()
        {
            return ApplicationManager.LostConnectionTimeout;
        }

        public void LogError(Exception ex, string errorTypeId, string info)
        {
            ApplicationManager.Log.LogError(ex, errorTypeId, info);
        }

        public string GetLogErrorStrings()
        {
            return ApplicationManager.Log.GetLogErrorStrings();
        }

        public bool WakeLockMode()
        {
            return _applicationSettings.WakeLockMode;
        }

        /// <summary>
        /// Position of the current view in the connected server's Views list, as given by IndexOf.
        /// </summary>
        public int GetCurrentGridIndex()
        {
            Server currentServer = ApplicationManager.GetConnectedServer();
            return currentServer.Views.IndexOf(ApplicationManager.View);
        }

        public Greed[] GetAllGrids()
        {
            Server currentServer = ApplicationManager.GetConnectedServer();

            // Holds one Greed per view of the connected server, in the same order as Views.
            Greed[] grids = new Greed[currentServer.Views.Count];
            for (int i = 0; i < currentServer.Views.Count; i++)
                grids[i] = currentServer.Views[i].GreedView;

            return grids;
        }

        public SaveProportionsMode GetProportionMode()
        {
            return _applicationSettings.ProportionsMode;
        }

        public bool IsServersListEmpty()
        {
            return ApplicationManager.Servers.Count == 0;
        }

        private void LoadUserDataIfNeed()
        {
            if (!IsServersListEmpty())
                return;
            AndroidApplicationManager.ConfigStorage.PutServers();
            AndroidApplicationManager.ConfigStorage.PutViews();
        }

        private void GettingFrames(int generation)
        {
            try
            {
                var signalQueue = new DataQueue<object>(16);

                // The loop ends on stop or as soon as a newer pump thread has been started.
                while (!_terminated && generation == _pumpGeneration)
                {
                    // Throttles posting: it waits while more than one request is still queued or
                    // while the last pass drew nothing. With this check, one pump has at most two
                    // requests outstanding.
                    if (signalQueue.Count > 1 || _noFramesToDrow)
                    {
                        _noFramesToDrow = false;
                        Thread.Sleep(5);
                        continue;
                    }
                    // The token is queued before the post; DoOnUiThread removes it when it
                    // finishes.
                    signalQueue.Enqueue(new object());
                    _runOnUiThread(() => DoOnUiThread(signalQueue));
                }
            }
            catch (Exception e)
            {
                ApplicationManager.Log.LogError(e, "", " DrawingFramesMultiPicture");
            }
        }

        private void DoOnUiThread(IQueueReader<object> signalQueue)
        {
            try
            {
                var frameMap = CreateFramesDictionary();

                // Tells the pump to back off when no camera had a frame.
                _noFramesToDrow = frameMap.Count == 0;

                foreach (KeyValuePair<Guid, RawFrame> pair in frameMap)
                {
                    Guid cameraId = pair.Key;
                    RawFrame frame = pair.Value;

                    ActiveCamera activeCamera = ApplicationManager.GetActiveCameraIfExist(cameraId, VideoMode.MultiPictureRT);
                    // The camera may have been stopped after the frames were collected.
                    if (activeCamera == null)
                        continue;

                    if (DrawFrame != null)
                        DrawFrame(frame, activeCamera);
                }
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", "RunOnUiThreadModel");
            }
            finally
            {
                // Dequeues in finally so a failed pass still releases its token; a leftover token
                // would hold the pump at Count > 1.
                signalQueue.Dequeue();
            }
        }

        private Dictionary<Guid, RawFrame> CreateFramesDictionary()
        {
            var frameMap = new Dictionary<Guid, RawFrame>();

            lock (ApplicationManager.LockObj)
                foreach (ActiveCamera activeCamera in ApplicationManager.ActiveCameras)
                {
                    var cameraId = activeCamera.Id;
                    RawFrame frame = activeCamera.GetRawFrame(0);
                    // When there is no frame, the time since the camera's last drawn frame decides
                    // whether the waiting indicator is shown.
                    if (frame != null)
                        frameMap.Add(cameraId, frame);
                    else if (ShowWaitingVideoComponent != null)
                    {
                        // For example, with WaitConnectionTimeout 10 and LostConnectionTimeout 30,
                        // a delay of 15 s posts true and a delay of 40 s posts false.
                        var delay = (DateTime.UtcNow - activeCamera.LastDrawnFrameTime).TotalSeconds;

                        if (delay >= ApplicationManager.WaitConnectionTimeout)
                            _runOnUiThread(() => ShowingWaitingVideoComponent(cameraId, delay));
                    }
                }
            return frameMap;
        }

        private void ShowingWaitingVideoComponent(Guid cameraId, double delay)
        {
            try
            {
                if (ShowWaitingVideoComponent != null)
                    ShowWaitingVideoComponent(cameraId, delay < ApplicationManager.LostConnectionTimeout);
            }
            catch (Exception exception)
            {
                LogError(exception, "", " ShowWaitingVideoComponent");
            }
        }
    }
}
