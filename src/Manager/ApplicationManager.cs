/*
 * Keeps the client's shared state in static fields: the server list, the camera list from the
 * server configuration, the running streams and the PTZ requesters, with LockObj guarding access.
 * ServerConfigReq loads the camera list from one server, and GetCapabilitiesOfAllPtzCameras then
 * registers a PtzRequester per PTZ camera on a background thread. Starting a stream resolves the
 * camera, builds connection parameters from the connected server and the camera settings, and
 * reuses a running ActiveCamera for the same channel and mode before adding a new one. C# lock is
 * reentrant, so locked methods can call each other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Common.Helpers;
using Common.PTZ;
using Common.Sound;
using Common.Util;

namespace Manager
{
    public static class ApplicationManager
    {
        public static AudioPlayer Player;
        public static Logger Log;
        public static object LockObj = new object();
        public static Guid CameraFullscreenId = Guid.Empty;
        /// <summary>
        /// Buffer size handed to each new ActiveCamera except PTZ streams, which get 1.
        /// </summary>
        public static int BufferSize = 1000;
        public static int Fps = 10;
        public static int FpsMulti = 4;
        public static byte WaitConnectionTimeout = 8;
        public static byte LostConnectionTimeout = 20;
        public static List<ActiveCamera> ActiveCameras = new List<ActiveCamera>();
        public static List<Server> Servers = new List<Server>();
        public static UserView View = new UserView();
        private static readonly Dictionary<Guid, PtzRequester> PtzRequesters = new Dictionary<Guid, PtzRequester>();

        private static List<Camera> _listCameras = new List<Camera>();

        public static void SetCameraFullscreenId(Guid id) {
            lock (LockObj) {
                CameraFullscreenId = id;
            }
        }
        public static Guid GetCameraFullscreenId() {
            lock (LockObj) {
                return CameraFullscreenId;
            }
        }
        /// <summary>
        /// Returns the shared list itself, so the lock covers only fetching the reference; whatever
        /// the caller does with the list runs outside it.
        /// </summary>
        public static List<ActiveCamera> GetActiveCameras() {
            lock (LockObj) {
                return ActiveCameras;
            }
        }

        /// <summary>
        /// Get configuration from server
        /// </summary>
        public static void ServerConfigReq(Server s,string whoami) {
            try {
                if (s == null) return;

                // Requesters from an earlier configuration are dropped;
                // GetCapabilitiesOfAllPtzCameras creates new ones for the new camera list.
                PtzRequesters.Clear();

                foreach (Server serv in Servers) serv.Stat = ServerStat.Off;

                bool connected;
                var cp = new ConnectionParams(s.Address, s.UserName, s.Password);
                // ConfigLoader reports through connected whether the server answered; on failure
                // the server is marked inactive and the camera list is left unchanged.
                var configLoader = new ConfigLoader(whoami, cp, out connected);
                s.IsActive = connected;

                if (!connected) return;

                configLoader.UploadConfiguration(s);

                // After UploadConfiguration has filled s, its active channels become the list
                // every camera lookup below searches.
                _listCameras = s.ActiveChannels;
            } catch (Exception e) {
                Log.LogError(e, "155c08b5-1edc-42da-b113-cc2bd9ee68a7", "Получени конфигурации от сервера", true);
            }
        }
        private static IEnumerable<Camera> GetPtzCameras() {
            IEnumerable<Camera> res;
            lock (LockObj) {
                // Where is deferred, so the lock only guards taking the current list; the IsPtzOn
                // filter runs later, when the thread enumerates it, against that same list object.
                res= _listCameras.Where(camera => camera.IsPtzOn);
            }
            return res;
        }
        /// <summary>
        /// Thread where we request camera capabilities
        /// </summary>
        public static void GetCapabilitiesOfAllPtzCameras()
        {
            try
            {
                IEnumerable<Camera> ptzCameras = GetPtzCameras();

                if (ptzCameras == null) return;

                // Runs on a background thread with a 150 KB stack, so the caller does not wait and
                // the thread does not keep the process alive.
                new Thread(() =>
                {
                    try
                    {
                        foreach (Camera cam in ptzCameras)
                        {
                            Guid id = cam.Id;

                            var cp = GetConnectionParamsForChannel(id);

                            if (cp == null) continue;

                            var ptzManager = new PtzRequester(cp.Url, cp.User, cp.Password, id);

                            // A requester for an id already in the table is discarded, so the
                            // first one registered per camera stays.
                            lock (LockObj)
                                if (!PtzRequesters.ContainsKey(id))
                                    PtzRequesters.Add(id, ptzManager);

                            // Pauses two seconds between cameras, so e.g. five PTZ cameras take
                            // about ten seconds until all are registered.
                            Thread.Sleep(2000);
                        }

                    }
                    catch (Exception e)
                    {
                        Log.LogError(e, "2fc89748-6287-4bd3-854b-41f20ff82aa8", "GetCapabilitiesOfAllPtzCameras", true);
                    }
                }, 1024 * 150) { IsBackground = true }.Start();
            }
            catch (Exception e)
            {
                Log.LogError(e, "2fc89748-6287-4bd3-854b-41f20ff82aa8", "GetCapabilitiesOfAllPtzCameras", true);
            }
        }


        /// <summary>
        /// Returns null until the background thread has registered the camera, or after
        /// ServerConfigReq has cleared the table.
        /// </summary>
        public static PtzRequester GetPtzRequester(Guid id) {
            lock (LockObj) {
                return (PtzRequesters.ContainsKey(id)) ? PtzRequesters[id] : null;
            }
        }

        /// <summary>
        /// Find connected servers
        /// </summary>
        public static Server GetConnectedServer() {
            lock (LockObj) {
                return Servers.Find(serv => serv.Stat == ServerStat.On);
            }
        }

        /// <summary>
        /// Find server by id
        /// </summary>
        public static Server GetServer(Guid id)
        {
            lock (LockObj)
            {
                return Servers.Find(serv => serv.FindServ == id);
            }
        }


        /// <summary>
        /// ActiveCameras can hold one entry per id and mode; this overload matches both, the next
        /// returns the first entry for the id in any mode.
        /// </summary>
        public static ActiveCamera GetActiveCameraIfExist(Guid id, VideoMode videoMode) {
            lock (LockObj) {
                return ActiveCameras.Find(cam => cam.Id == id && cam.Mode == videoMode);
            }
        }
        public static ActiveCamera GetActiveCameraIfExist(Guid id) {
            lock (LockObj) {
                return ActiveCameras.Find(cam => cam.Id == id);
            }
        }

        public static ActiveCamera GetFullscreenCamera(VideoMode videoMode) {
            lock (LockObj) {
                return GetActiveCameraIfExist(CameraFullscreenId, videoMode);
            }
        }

        public static Camera GetCameraInfo(Guid id) {
            lock (LockObj) {
                return _listCameras.Find(cam => cam.Id == id);
            }
        }

        public static Camera GetCameraInfo(int index) {
            lock (LockObj) {
                // An index outside the configuration list throws ArgumentOutOfRangeException.
                return _listCameras[index];
            }
        }

        public static Camera GetFullScreenCameraInfo() {
            lock (LockObj) {
                return _listCameras.Find(cam => cam.Id == CameraFullscreenId);
            }
        }
        public static ActiveCamera StartCamera(Guid id, Size frameSize, StreamType streamType, VideoMode mode) {
            // The lock spans building the parameters and the check-then-add in StartCamera, so two
            // callers cannot both add a stream for the same id and mode.
            lock (LockObj) {
                var param = GetConnectionParamsForChannel(id, frameSize, streamType, mode);
                return param == null ? null : StartCamera(param);
            }
        }

        public static ActiveCamera StartArchiveCamera(Guid id, string time, bool isForward, float speed, Size frameSize,StreamType streamType) {
            lock (LockObj) {
                var param = GetConnectionParamsForArhiveChannel(id, frameSize, streamType, time, isForward, speed);
                if (param == null) return null;
                return StartArchiveCamera(param);
            }
        }

        public static ActiveCamera StartRealTimeMiniature(double width, double height) {
            // The cast truncates the doubles, e.g. 320.7 by 240.2 becomes 320 by 240; the stream
            // is always Mobile for the fullscreen camera.
            return StartCamera(CameraFullscreenId, new Size((int) width, (int) height), StreamType.Mobile, VideoMode.RealTimeMiniature);
        }

        public static void StopCamera(Guid id, VideoMode videoMode) {
            lock (LockObj) {
                ActiveCamera cam = GetActiveCameraIfExist(id, videoMode);
                StopCamera(cam);
            }
        }

        public static void StopFullScreenCamera(VideoMode videoMode) {
           StopCamera(CameraFullscreenId, videoMode);
        }

        public static void StopAnyCamera(Guid id) {
            lock (LockObj) {
                ActiveCamera cam = GetActiveCameraIfExist(id);
                StopCamera(cam);
            }
        }

        /// <summary>
        /// Caller must hold LockObj; frames are stopped before the camera leaves the list, and null
        /// is ignored.
        /// </summary>
        private static void StopCamera(ActiveCamera camera) {
            if (camera == null) return;
            camera.StopReceivingFrames();
            ActiveCameras.Remove(camera);
        }

        /// <summary>
        /// Create ArchiveChannelConnectionParams from channel parameters
        /// </summary>
        private static ArchiveChannelConnectionParams GetConnectionParamsForArhiveChannel(Guid camId, Size frameSize,StreamType streamType, string time, bool isForward, float speed) {
            // Builds ordinary channel parameters in Archive mode first, then copies each value
            // into archive parameters that add time, speed and direction.
            var param = GetConnectionParamsForChannel(camId, frameSize, streamType, VideoMode.Archive);
            if (param == null) return null;

            var cp = new ConnectionParams(param.Url, param.User, param.Password);
            return new ArchiveChannelConnectionParams(cp, param.Id, param.FrameSize, param.VideoStreamType, param.VideoFormat, param.Mode, param.SoundSupport, param.Fps, time, speed, isForward)
            {
                Time = time,
                Speed = speed,
                IsArchiveForward = isForward
            };
        }

        /// <summary>
        /// Create ChannelConnectionParams from channel parameters
        /// </summary>
        private static ChannelConnectionParams GetConnectionParamsForChannel(Guid camId, Size frameSize, StreamType streamType, VideoMode mode) {
            Camera cam = GetCameraInfo(camId);
            if (cam == null) return null;

            VideoStreamFormat videoFormat = cam.GetVideoStreamFormat(streamType);

            // Miniatures never request sound; frame rate is FpsMulti for MultiPictureRT, 2 for
            // RealTimeMiniature and Fps otherwise, e.g. 4, 2 and 10 with the defaults.
            bool soundSupport = mode != VideoMode.RealTimeMiniature && cam.IsSoundOn;
            int fps = (mode == VideoMode.MultiPictureRT) ? FpsMulti : Fps;
            fps = mode == VideoMode.RealTimeMiniature ? 2 : fps;

            // Url and credentials come from the one-argument overload; null from it makes this
            // method return null too.
            var ccp = GetConnectionParamsForChannel(camId);
            if (ccp != null)
                return new ChannelConnectionParams(ccp, camId, frameSize, streamType, videoFormat, mode, soundSupport, fps);

            return null;
        }

        /// <summary>
        /// Create ConnectionParams from channel parameters
        /// </summary>
        private static ConnectionParams GetConnectionParamsForChannel(Guid camId) {
            Server server = GetConnectedServer();

            Camera cam = GetCameraInfo(camId);
            if (cam == null) return null;

            // The camera's server address is looked up in the connected server's dictionary,
            // falling back to the connected server's own address, while user name and password
            // always come from the connected server.
            Guid servId = cam.AttachedToServer;

            Dictionary<Guid, string> dict = server.ServersAddressDict;

            string url = dict.ContainsKey(servId) ? dict[servId] : server.Address;
            if (url.IndexOf("http://", StringComparison.OrdinalIgnoreCase) == -1 &&
                url.IndexOf("https://", StringComparison.OrdinalIgnoreCase) == -1) url = "http://" + url;

            return new ConnectionParams(url, server.UserName, server.Password);
        }

        private static ActiveCamera StartCamera(ChannelConnectionParams param)
        {
            try
            {
                // An existing stream for the same id and mode is returned as is, keeping the size,
                // stream type and sound settings of the first request.
                ActiveCamera cam = GetActiveCameraIfExist(param.Id, param.Mode);
                if (cam != null) return cam;

                cam = new ActiveCamera(param, param.Mode == VideoMode.Ptz ? 1 : BufferSize);
                ActiveCameras.Add(cam);
                return cam;
            } catch (Exception e) {
                Log.LogError(e, "b65ace8c-3633-4746-b5af-f5c17806e7f2", "StartCamera", true);
            }

            return null;
        }

        private static ActiveCamera StartArchiveCamera(ArchiveChannelConnectionParams param) {
            try {
                // Looks up the archive stream by CameraFullscreenId, not param.Id; if one exists
                // it is returned unchanged, so the new time, speed and direction are not applied
                // to it.
                ActiveCamera cam = GetFullscreenCamera(VideoMode.Archive);
                if (cam != null) return cam;

                cam = new ActiveCamera(param, BufferSize)
                {
                    IsArchiveForward = param.IsArchiveForward
                };
                ActiveCameras.Add(cam);
                return cam;
            } catch (Exception e) {
                Log.LogError(e, "ae509e82-8601-43f4-a354-ffdc2e40b885", "StartArchive", true);
            }
            return null;
        }
    }
}
