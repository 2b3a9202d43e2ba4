/*
 * Wraps a FrameReceiver built from the channel's connection parameters and buffer size. It
 * forwards frames, statistics and stream settings, and records when GetRawFrame last returned a
 * frame. The receiver's end-of-archive notification is relayed through ArchiveEnded until
 * StopReceivingFrames detaches it.
 */
using System;
using System.Drawing;
using Common.Helpers;
using Common.Util;

namespace Manager
{
	public class ActiveCamera : IRawFrameProvider
	{
		public Action ArchiveEnded;
		public bool IsArchiveForward;
		public float ImageProp;
		public bool Stopped;

		readonly FrameReceiver _receiver;
		readonly ChannelConnectionParams _param;

		public DateTime LastDrawnFrameTime { get; private set; }

		public ActiveCamera(ChannelConnectionParams param, int bufferSize)
		{
			_param = param;
			_receiver = new FrameReceiver(bufferSize, param);
			_receiver.ArchiveEnded += RaiseArchiveEndedEvent;

			// Starts at construction time rather than DateTime.MinValue, so the timestamp has a
			// meaningful value before the first frame arrives.
			LastDrawnFrameTime = DateTime.UtcNow;
		}

		public RawFrame GetRawFrame(int timeOutMs = 0)
		{
			var rawFrame = _receiver.TryGetCurrentFrame(timeOutMs);
			// Only a non-null frame moves the timestamp; GetRawFrameCopy never moves it.
			if (rawFrame != null) LastDrawnFrameTime = DateTime.UtcNow;
			return rawFrame;
		}

		public bool TryGetAvgFrameInterval(out double avgFrameInterval)
		{
			return _receiver.TryGetAvgFrameInterval(out avgFrameInterval);
		}

		public RawFrame GetRawFrameCopy()
		{
			return _receiver.GetLastFrame();
		}

		public DateTime GetLastFrameTimestamp()
		{
			return LastDrawnFrameTime;
		}

		public string GetFrameStatictic()
		{
			return _receiver.GetFrameReceiveStat();
		}

		public Guid Id { get { return _param.Id; } }
		public Size FrameSize { get { return _param.FrameSize; } }
		public float Width { get { return _param.FrameSize.Width; } }
		public float Height { get { return _param.FrameSize.Height; } }
		public StreamType VideoStreamType { get { return _param.VideoStreamType; } }
		public VideoMode Mode { get { return _param.Mode; } }

		public void StopReceivingFrames()
		{
			Stopped = true;
			// Stopping the stream and detaching the handler happen together under a lock on the
			// receiver. After that, this camera's ArchiveEnded no longer fires from the receiver.
			lock (_receiver)
			{
				_receiver.StopStream();
				_receiver.ArchiveEnded = null;
			}
		}

		void RaiseArchiveEndedEvent()
		{
			// Copying the delegate first keeps a concurrent unsubscribe from nulling it between
			// the check and the call.
			var handler = ArchiveEnded;
			if (handler != null) handler();
		}


	}
}
