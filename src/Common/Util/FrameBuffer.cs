/*
 * Paces incoming video frames so that they reach the renderer evenly. Add either queues a frame
 * straight for rendering when the buffer length is 0, or puts it in an intake queue. A background
 * thread drains that queue, sleeping after each frame for the average frame interval scaled by how
 * long the frame has already waited. DequeueFrame hands frames to the consumer. For H264, when the
 * rendering backlog exceeds 100 frames and an i-frame comes out, it drops the backlog, and the
 * buffering thread then discards frames until the next i-frame. Stop ends the thread's loop.
 */
using System;
using System.Threading;
using Common.Helpers;

namespace Common.Util
{
	public class FrameBuffer
	{
		public Action<Exception> ErrorOccurred;

		readonly DataQueue<RawFrame> _frameQueue;
		readonly DataQueue<RawFrame> _framesForRendering;
		volatile bool _terminated;
		readonly FrameBufferStat _stat = new FrameBufferStat();
		readonly double _bufferLengthMs;
		readonly VideoStreamFormat _streamFormat;
		volatile bool _waitIframe = false;
		readonly object _lockObj = new object();
		bool _disableBuffering;
		readonly string _iFrameType = "video, h264, i-frame";
		/// <summary>
		/// Stays at 30 ms until the statistics can report a measured average.
		/// </summary>
		int _avgFrameInterval = 30; //30 fps

		public FrameBuffer(int bufferLengthMs, VideoStreamFormat videoFormat)
		{
			// A length of 0 also means no buffering thread starts, so CalcSleepTime never divides
			// by zero.
			if (bufferLengthMs < 0) throw new ArgumentOutOfRangeException("bufferLengthMs");
			_disableBuffering = bufferLengthMs == 0;
			_bufferLengthMs = bufferLengthMs;
			_streamFormat = videoFormat;

			// A third of the buffer in ms, but at least 100: a 600 ms buffer gives 200 and a 150
			// ms buffer gives 100. Without buffering the queue gets 0, since Add bypasses it.
			var frameQueueLength = Math.Max((int)(_bufferLengthMs / 3.0), 100);
			_frameQueue = new DataQueue<RawFrame>(_disableBuffering ? 0 : frameQueueLength, false, false);
			// MJPEG keeps room for a single frame to render, and the other formats keep room for
			// 1000.
			_framesForRendering = new DataQueue<RawFrame>(videoFormat == VideoStreamFormat.MJPEG ? 1 : 1000, false, false);

			if (!_disableBuffering)
			{
				var thread = new Thread(BufferingFrames) { Name = "FrameBuffer", IsBackground = true };
				thread.Start();
			}
		}

		public void Add(RawFrame rawFrame)
		{
			// H264 frames are rebuilt as H264Frame from the raw fields, and other formats pass
			// through unchanged.
			var frame = (_streamFormat == VideoStreamFormat.H264 ? new H264Frame(rawFrame.Data, rawFrame.ContentType, rawFrame.TimeStamp, rawFrame.ReceivedTime)
				: rawFrame);

			if (_disableBuffering) _framesForRendering.Enqueue(frame);
			else _frameQueue.Enqueue(frame);
		}

		public RawFrame DequeueFrame(int timeOutMs)
		{
			var frame = _framesForRendering.Dequeue(timeOutMs);

			if (_streamFormat == VideoStreamFormat.H264)
			{
				// Shares the lock with EnqueueFrameToRenderingQueue, so the buffering thread
				// cannot enqueue a dependent frame between the clear and the setting of
				// _waitIframe.
				lock (_lockObj)
				{
					if (frame != null)
						if (_framesForRendering.Count > 100 && frame.ContentType.Contains(_iFrameType))
						{
							_framesForRendering.Clear(); // Пропускаем буфер, если он заметно упирается в потолок.
							_waitIframe = true;
						}
				}
			}

			return frame;
		}

		public void Stop()
		{
			// Setting the flag only stops the loop at its next check, so a frame already taken may
			// still be delivered.
			_frameQueue.Clear();
			_terminated = true;
		}

		public string GetStatictics()
		{
			return _stat.GetStatictics();
		}

		public void ClearStatistics()
		{
			_stat.Clear();
		}

		public bool TryGetAvgBufferingFrameInterval(out double avgBufferingFrameInterval)
		{
			return _stat.TryGetAvgFrameInterval(out avgBufferingFrameInterval);
		}

		void EnqueueFrameToRenderingQueue(RawFrame frame)
		{
			if (_streamFormat == VideoStreamFormat.H264)
			{
				lock (_lockObj)
				{
					// Once the backlog is dropped, frames are discarded until an i-frame arrives.
					// That i-frame clears the flag and is itself enqueued.
					if (_waitIframe)
						if (frame.ContentType.Contains(_iFrameType))
							_waitIframe = false;

					if (!_waitIframe)
						_framesForRendering.Enqueue(frame);
				}
			}
			else
				_framesForRendering.Enqueue(frame);
		}

		void BufferingFrames()
		{
			try
			{
				while (!_terminated)
				{
					var pendingTime = -1;
					var frame = _frameQueue.Dequeue();
					if (frame != null)
					{
						// Updated before pacing, so this frame's sleep already uses the refreshed
						// average interval.
						UpdateStatistics();
						// Age of the frame since it was received; the older it is, the shorter the
						// following sleep.
						pendingTime = (int)(DateTime.UtcNow - frame.ReceivedTime).TotalMilliseconds;
						EnqueueFrameToRenderingQueue(frame);
					}

					var sleepTime = CalcSleepTime(pendingTime);
					Thread.Sleep(sleepTime);
				}
			}
			catch (Exception ex)
			{
				// Any exception ends the buffering thread for good and is only reported through
				// ErrorOccurred.
				RaiseErrorOccured(ex);
			}
		}

		int CalcSleepTime(int pendingTime)
		{
			double timeCorrection = 0.7; //по умолчанию
			if (pendingTime > 0)
			{
				var deltaK = (_bufferLengthMs - pendingTime) / _bufferLengthMs; // -1 (F < 0; reset) .. 1 (F = _bufferLengthMs)
				deltaK *= (deltaK > 0 ? 0.7 : 2); // увеличиваем штраф за -F и уменьшаем за +F

				timeCorrection = 1 + deltaK;

				// For a 1000 ms buffer and a 30 ms interval: a frame that waited 400 ms gives 0.6
				// × 0.7 = 0.42, so 42 ms of sleep. One that waited 1500 ms gives −0.5 × 2 = −1,
				// clamped to 0.3, so 9 ms. With no frame, it sleeps 21 ms.
				if (timeCorrection < 0.3) timeCorrection = 0.3;
				if (timeCorrection > 2.0) timeCorrection = 2.0;
			}

			return (int)(_avgFrameInterval * timeCorrection);
		}

		void UpdateStatistics()
		{
			_stat.AddStatistics(_frameQueue.Count, _framesForRendering.Count);

			double avgFrameInterval;
			// The average is truncated to whole milliseconds.
			if (_stat.TryGetAvgFrameInterval(out avgFrameInterval)) _avgFrameInterval = (int)avgFrameInterval;
		}

		void RaiseErrorOccured(Exception e)
		{
			var handler = ErrorOccurred;
			if (handler != null) handler(e);
		}
	}
}
