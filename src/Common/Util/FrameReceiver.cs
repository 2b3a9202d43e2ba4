/*
 * Pulls a stream of audio and video frames over HTTP on a background thread started by the
 * constructor, reconnecting after each failure or end of stream until StopStream sets the
 * termination flag. Each parsed chunk becomes a RawFrame: audio frames pass through a bounded
 * queue to a second thread that hands them to the player, and video frames go into the FrameBuffer
 * read through TryGetCurrentFrame, while the latest independent video frame is kept aside for
 * GetLastFrame. FrameReceiverStat and FrameBufferStat hold the figures for the text report.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading;
using Common.Helpers;
using Common.Parsers;
using Common.Sound;
using Common.Statistics;
using Manager;

namespace Common.Util
{
    public class FrameReceiver
    {
        /// <summary>
        /// Video frames whose content type contains this text are not kept as the last independent
        /// frame.
        /// </summary>
        private readonly string _pFrameType = "video, h264, p-frame"; //Pattern 
        /// <summary>
        /// Volatile so both worker threads see StopStream's write without locking.
        /// </summary>
        private volatile bool _terminated;
        private readonly FrameReceiverStat _receiveStat = new FrameReceiverStat();
        private readonly FrameBuffer _frameBuffer;
        /// <summary>
        /// Written and taken under _lockObj; CalculateDelay reads it without the lock.
        /// </summary>
        private RawFrame _lastIdependentVideoFrame;
        private readonly object _lockObj = new object();
        public Action ArchiveEnded;

        private Thread _audioFramesProcessor;
        private DataQueue<RawFrame> _audioFrameQueue;

        public FrameReceiver(int bufferSize, ChannelConnectionParams param)
        {
            _frameBuffer = new FrameBuffer(bufferSize, param.VideoFormat);
            _frameBuffer.ErrorOccurred += ex => ApplicationManager.Log.LogError(ex, "14f4cd0c-4e1d-4166-8c8d-a72cc1aa505a", " FrameBuffer", true);
            var query = param.GetQueryString();
            // The query string serves as the request URL; the thread gets a 150 KB stack and runs
            // in the background, so it does not keep the process alive.
            var thread = new Thread(ReceivingFrames, 1024 * 150){Name = "FrameReceiver " + query, IsBackground = true};
            thread.Start(query);
        }

        public void StopStream()
        {
            // Both worker loops check this flag between steps; StopStream itself does not close
            // the open connection.
            _terminated = true;
            if (_frameBuffer != null)
                ReleaseFrameBuffer();
        }

        public RawFrame GetLastFrame()
        {
            lock (_lockObj)
            {
                if (_lastIdependentVideoFrame == null)
                    return null;
                // Hands out each independent frame at most once: the field is cleared, so a second
                // call returns null until a new one arrives.
                var independentVideoFrame = _lastIdependentVideoFrame;
                _lastIdependentVideoFrame = null;
                return independentVideoFrame;
            }
        }

        public RawFrame TryGetCurrentFrame(int timeOutMs)
        {
            return _frameBuffer.DequeueFrame(timeOutMs);
        }

        private string GetStaticticsReport()
        {
            // Forces a full collection to report managed memory in kilobytes before appending
            // receiver and buffer figures.
            var stat = Environment.NewLine + Environment.NewLine + "TotalMemory " + GC.GetTotalMemory(true) / 1024 + " Kб ";
            stat += _receiveStat.GetStatictics();
            if (_frameBuffer != null)
            {
                stat += _frameBuffer.GetStatictics();
            }
            return stat;
        }

        public bool TryGetAvgFrameInterval(out double avgFrameInterval)
        {
            return _frameBuffer.TryGetAvgBufferingFrameInterval(out avgFrameInterval);
        }

        public string GetFrameReceiveStat()
        {
            return GetStaticticsReport();
        }

        private void ReceivingFrames(object obj)
        {
            // Outer loop: one HTTP connection per pass, retried 1.5 s after any failure or end of
            // stream.
            while (!_terminated)
            {
                try
                {
                    var webRequest = CreateWebRequest(obj as string);
                    var resp = (HttpWebResponse)webRequest.GetResponse();
                    try
                    {
                        // Buffer statistics restart with each connection, so the figures cover
                        // only the current one.
                        _frameBuffer.ClearStatistics();
                        var parser = new MainParser(resp.GetResponseStream());
                        while (!_terminated)
                        {
                            // False means the parser returned no data, which ends this connection
                            // and leads to a reconnect.
                            if (!ProcessData(parser))
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                         ApplicationManager.Log.LogError(ex, "ccc47edd-5174-453c-bbef-0641103a08f2", "ParseDataFrame", true);
                    }
                    finally
                    {
                        CloseConnection(webRequest, resp);
                    }
                }
                catch (Exception ex)
                {
                     // Also catches failures of the request itself, so connection errors are
                     // logged and retried like parse errors.
                     ApplicationManager.Log.LogError(ex, "3e0530a3-134a-47a7-87a7-8be8f9c07840", "CreateConnection", true);
                }
                if (!_terminated)
                    Thread.Sleep(1500);
            }
        }

        private HttpWebRequest CreateWebRequest(string url)
        {
            var webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.KeepAlive = true;
            webRequest.Method = "GET";
            webRequest.UserAgent = "BRIRAREL Mobile";
            // Both limits are 15 s, one for getting the response and one for each stream read or
            // write.
            webRequest.Timeout = 15000;
            webRequest.ReadWriteTimeout = 15000;
            webRequest.AllowAutoRedirect = true;
            webRequest.ServicePoint.ConnectionLimit = 512;
            return webRequest;
        }

        private bool ProcessData(MainParser parser)
        {
            var data = parser.GetNextData();
            if (data == null)
                return false;
            // The end-of-archive event is raised, but the data that came with it is still
            // processed.
            if (parser.EndArchive)
                RaiseArchiveEndedEvent();
            _receiveStat.AddReceiveStat(data.Length);
            var receivedTimeStamp = ParseTimeStamp(parser.FrameTimeStamp, parser.BinaryFrameTimestamp);
            // Runs before ProcessVideoFrame, so an independent frame is measured against the
            // previous independent frame, not against itself.
            CalculateDelay(receivedTimeStamp);
            var frame = new RawFrame(new ByteDataChunk(data), parser.ContentType, receivedTimeStamp, DateTime.UtcNow);
            // Routing depends only on the content type containing "audio"; all other content is
            // treated as video.
            if (frame.ContentType.Contains("audio"))
            {
                StartAudioFrameProcessorIfNeed();
                _audioFrameQueue.Enqueue(frame);
            }
            else
                ProcessVideoFrame(frame);
            
            return true;
        }

        private void StartAudioFrameProcessorIfNeed()
        {
            // The queue and thread are created once, on the first audio frame; only the receive
            // thread calls this, so no lock is needed.
            if (_audioFramesProcessor != null)
                return;
            _audioFrameQueue = new DataQueue<RawFrame>(200, false, false);
            _audioFramesProcessor = new Thread(ProcessAudioFrames, 1024*150) {Name = "AudioFramesProcessor", IsBackground = true};
            _audioFramesProcessor.Start();
        }

        private void ProcessAudioFrames()
        {
            while (!_terminated)
            {
                var rawAudioFrame = _audioFrameQueue.Dequeue();
                // A null result is treated as an empty queue, and the thread sleeps 5 ms before
                // trying again.
                if(rawAudioFrame != null)
                    ApplicationManager.Player.EnqueueAudioData(rawAudioFrame, AudioCodecType.G711U);
                else
                    Thread.Sleep(5);
                ClearAudioQueueIfItIsFull();
            }
        }

        private void ClearAudioQueueIfItIsFull()
        {
            // When the backlog reaches capacity (200 as created) the whole queue is dropped rather
            // than single frames.
            if (_audioFrameQueue.Count >= _audioFrameQueue.Capacity)
                _audioFrameQueue.Clear();
        }

        private void RaiseArchiveEndedEvent()
        {
            var a = ArchiveEnded;
            if (a != null) 
                a();
        }

        private DateTime ParseTimeStamp(string timeStamp, string binaryTimeStamp)
        {
            try
            {
                // A non-empty binary timestamp wins and is read with DateTime.FromBinary;
                // otherwise the text form "dd.MM.yyyy H:mm:ss" is parsed and taken as UTC.
                return binaryTimeStamp != string.Empty
                           ? DateTime.FromBinary(long.Parse(binaryTimeStamp))
                           : DateTime.ParseExact(timeStamp, "dd.MM.yyyy H:mm:ss", CultureInfo.InvariantCulture,
                                                 DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            }
            catch (Exception e)
            {
                ApplicationManager.Log.LogError(e, "2c4f4627-73f3-4977-a752-ed3126e314ba", "ParseBinaryTimestamp", true);
            }
            // DateTime.MinValue marks a timestamp that could not be read; CalculateDelay skips
            // such frames.
            return DateTime.MinValue;
        }

        private void CalculateDelay(DateTime timeStampFromBinary)
        {
            // The delay is measured against the last independent frame, not the previous frame;
            // it is read once, as GetLastFrame may clear it on another thread.
            var lastIdependentVideoFrame = _lastIdependentVideoFrame;
            if (lastIdependentVideoFrame != null && lastIdependentVideoFrame.TimeStamp != DateTime.MinValue &&
                timeStampFromBinary != DateTime.MinValue)
            {
                // E.g. a frame stamped 400 ms after the last independent frame adds a delay of
                // 400; audio frames are measured the same way.
                var delay = (timeStampFromBinary - lastIdependentVideoFrame.TimeStamp).TotalMilliseconds;
                _receiveStat.AddDelayStat(delay);
            }
        }

        private void ProcessVideoFrame(RawFrame videoFrame)
        {
            // Shares _lockObj with GetLastFrame, so replacing the last independent frame never
            // interleaves with a read that clears it.
            lock (_lockObj)
            {
                if (!videoFrame.ContentType.Contains(_pFrameType))
                    _lastIdependentVideoFrame = videoFrame;
                _frameBuffer.Add(videoFrame);
            }
        }

        private void CloseConnection(HttpWebRequest request, HttpWebResponse resp)
        {
            // Closes the response before aborting the request; each step is skipped on null.
            if (resp != null) 
                resp.Close();
            if (request != null) request.Abort();
        }

        private void ReleaseFrameBuffer()
        {
            _frameBuffer.Stop();
            _frameBuffer.ErrorOccurred = null;
        }           
   }

    /// <summary>
    /// Collects receive figures: frame arrival times, frame sizes in megabits and timestamp gaps,
    /// each reported only while its statistics are current.
    /// </summary>
    public class FrameReceiverStat
    {
        private readonly DateTimeFlowStatistics _frameReceiveStatictics = new DateTimeFlowStatistics(5000, 5);
        private readonly DoubleFlowStatistics _frameDelayStatictics = new DoubleFlowStatistics(150, 5);
        private readonly DoubleFlowStatistics _frameSizeStatictics = new DoubleFlowStatistics(150, 5);

        public void AddReceiveStat(int bytesSize)
        {
            // Dividing by 125000 turns bytes into megabits (8 bits per byte, a million bits per
            // megabit), e.g. 250000 bytes gives 2.0.
            _frameSizeStatictics.Add(bytesSize/125000.0);
            _frameReceiveStatictics.Add(DateTime.UtcNow);
        }

        public void AddDelayStat(double delay)
        {
            _frameDelayStatictics.Add(delay);
        }

        public double GetAvgFrameSizeMegabits()
        {
            // Returns 0 when the size statistics are not current, which leaves out the bitrate
            // line.
            return _frameSizeStatictics.IsStatisticsActual(5000) ? _frameSizeStatictics.Avg : 0;
        }

        public string GetStatictics()
        {
            var stat = Environment.NewLine;
            if (_frameReceiveStatictics.IsStatisticsActual(5000))
            {
                stat += "Network(ms) " + _frameReceiveStatictics.Min.ToString("00") +
                        " /" + _frameReceiveStatictics.Avg.ToString("000") +
                        " /" + _frameReceiveStatictics.Max.ToString("000") + Environment.NewLine;
                var frameSize = GetAvgFrameSizeMegabits();
                if (frameSize > 0)
                    stat += "Bitrate(Mb/s) " + (frameSize*(1000.0/_frameReceiveStatictics.Avg)).ToString("0.0");
            }
            var delayStat = GetFrameDelayStatistics();
            if (delayStat != null)
                stat += " MaxTsInterval(ms) " + delayStat[2].ToString("000");
            return stat;
        }

        private double[] GetFrameDelayStatistics()
        {
            return _frameDelayStatictics.IsStatisticsActual(5000)
                       ? new[] {_frameDelayStatictics.Min, _frameDelayStatictics.Avg, _frameDelayStatictics.Max, _frameDelayStatictics.Last}
                       : null;
        }
    }

    /// <summary>
    /// Holds buffer-side figures: the tick time of each AddStatistics call and the two queue
    /// lengths passed with it.
    /// </summary>
    public class FrameBufferStat
    {
        private readonly TickCountFlowStatistics _frameStatistics = new TickCountFlowStatistics(5000, 5);
        private readonly DoubleFlowStatistics _queueStatistics = new DoubleFlowStatistics(150, 5);
        private readonly DoubleFlowStatistics _renderQueueStatistics = new DoubleFlowStatistics(150, 5);

        public void AddStatistics(int frameQueueCount, int renderFrameQueueCount)
        {
            _frameStatistics.Add(Environment.TickCount);
            _queueStatistics.Add(frameQueueCount);
            _renderQueueStatistics.Add(renderFrameQueueCount);
        }

        public bool TryGetAvgFrameInterval(out double avgFrameInterval)
        {
            // The out value is set even when the statistics are stale; only the return value says
            // whether to use it.
            avgFrameInterval = _frameStatistics.Avg;
            return _frameStatistics.IsStatisticsActual(5000);
        }

        public void Clear()
        {
            _frameStatistics.Clear();
            _queueStatistics.Clear();
            _renderQueueStatistics.Clear();
        }

        public string GetStatictics()
        {
            return GetBufferStat();
        }

        private string GetBufferStat()
        {
            // Empty string when the interval statistics are not current, so the report leaves the
            // line out.
            return _frameStatistics.IsStatisticsActual(5000)
                       ? Environment.NewLine + "Buffer(ms) " + _frameStatistics.Min.ToString("00") +
                         " /" + _frameStatistics.Avg.ToString("000") +
                         " /" + _frameStatistics.Max.ToString("000")
                       : string.Empty;
        }

        private string GetQueueStat()
        {
            var stat = string.Empty;
            if (_queueStatistics.IsStatisticsActual(5000))
            {
                stat += Environment.NewLine + "Q " + (int) _queueStatistics.Min + "/" + (int) _queueStatistics.Avg + "/" +
                        (int) _queueStatistics.Max;
            }
            if (_renderQueueStatistics.IsStatisticsActual(5000))
            {
                stat += Environment.NewLine + "Q1 " + (int) _renderQueueStatistics.Min + "/" +
                        (int) _renderQueueStatistics.Avg + "/" + (int) _renderQueueStatistics.Max;
            }
            return stat;
        }
    }


}
