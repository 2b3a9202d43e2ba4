/*
 * SetRawFrameDataSource and SetSurface store their argument under _lockObj and start at most one
 * decoding thread, and Clear requests a flush and, when releasing, stops and joins that thread.
 * Each pass of the thread's loop reads the source, surface and flush flag under the lock and then
 * works without it. SPS and PPS units update the kept parameters, each video unit configures the
 * codec when needed and is queued, and finished output buffers are drawn to the surface. Counts of
 * input and drawn frames are compared with the source's frame interval, which can raise
 * NotEnoughReourcesForDecoding.
 */
using System;
using System.Drawing;
using System.Threading;
using Android.Media;
using Android.Views;
using Common.Helpers;
using Common.Util;
using Java.Nio;
using Manager;

namespace Brirarel.Util.H264
{
	/// <summary>
	/// Decodes an H.264 source onto a surface with the platform decoder. A background thread waits
	/// for both the surface and the source, takes their frames and feeds the NAL units to the
	/// codec; the codec is configured from the stream's SPS and PPS. Events are raised on that
	/// thread.
	/// </summary>
	public class H264DecoderHelper
	{
		private const string MimeType = "video/avc";
		private const int FrameWaitMs = 20;
		/// <summary>
		/// In microseconds: each try for a free input buffer waits up to 10 ms.
		/// </summary>
		private const long InputWaitUs = 10000;

		/// <summary>
		/// Guards _dataSource, _surface, _flushRequested and _status, which the setters, Clear and
		/// the decoding thread share.
		/// </summary>
		private readonly object _lockObj = new object();
		private readonly DecoderStatictics _statistics = new DecoderStatictics();
		private readonly DecoderPerfomanceCalculator _perfomanceCalculator = new DecoderPerfomanceCalculator();

		private IRawFrameProvider _dataSource;
		private Surface _surface;
		private bool _flushRequested;
		/// <summary>
		/// Null while no thread runs; each thread gets its own instance, so clearing its Active
		/// flag stops just that thread.
		/// </summary>
		private DecodingStatus _status;

		// Used by the decoding thread only.
		private readonly MediaCodec.BufferInfo _bufferInfo = new MediaCodec.BufferInfo();
		private MediaCodec _codec;
		private ByteBuffer[] _inputBuffers;
		private Surface _codecSurface;
		private byte[] _sps;
		private byte[] _pps;
		private bool _configurationChanged;
		/// <summary>
		/// Size read from the latest SPS, Size.Empty until one comes; used for the codec format and
		/// for each drawn frame's info.
		/// </summary>
		private Size _frameSize = Size.Empty;

		public Action<OutputFrameInfo> OnFrameDrawn;
		public Action<Size> FrameResolutionReceived;
		public Action NotEnoughReourcesForDecoding;

		public H264DecoderHelper()
		{
			_perfomanceCalculator.NotEnoughReources += RaiseNotEnoughResourcesForDecoding;
		}

		public void SetRawFrameDataSource(IRawFrameProvider dataSource)
		{
			lock (_lockObj)
			{
				_dataSource = dataSource;
				StartDecodingIfNeed();
			}
		}

		public void SetSurface(Surface surface)
		{
			lock (_lockObj)
			{
				_surface = surface;
				StartDecodingIfNeed();
			}
		}

		/// <summary>
		/// Drops the source and the frames in the codec. With releaseResources false the codec stays
		/// configured for the next source of the same stream; with true the thread ends and the
		/// codec is released before this returns.
		/// </summary>
		public void Clear(bool releaseResources)
		{
			Thread thread;
			lock (_lockObj)
			{
				_dataSource = null;
				_flushRequested = true;
				// Without releasing, the thread keeps running and the kept SPS and PPS stay, so
				// only a flush happens on its next pass.
				if (!releaseResources || _status == null)
					return;
				_surface = null;
				_status.Active = false;
				thread = _status.Thread;
				_status = null;
			}
			// Clear may be called from an event handler on the decoding thread, which cannot wait
			// for itself to end; other callers wait at most one second.
			if (thread != Thread.CurrentThread)
				thread.Join(1000);
		}

		private void StartDecodingIfNeed()
		{
			// Only one thread runs; later setter calls just change the fields its loop reads.
			if (_status != null)
				return;
			var status = new DecodingStatus();
			// The lambda captures this status object, not the field, so the thread still sees
			// Active go false after Clear sets _status to null.
			status.Thread = new Thread(() => Decoding(status), 150 * 1024) { Name = "H264DecodingThread", IsBackground = true };
			_status = status;
			status.Thread.Start();
		}

		private void Decoding(DecodingStatus status)
		{
			try
			{
				while (status.Active)
				{
					IRawFrameProvider source;
					Surface surface;
					bool flush;
					lock (_lockObj)
					{
						source = _dataSource;
						surface = _surface;
						// Reset under the lock, so each request flushes once; a request made
						// during a pass is taken on the next one.
						flush = _flushRequested;
						_flushRequested = false;
					}
					if (flush)
						FlushCodec();
					// Without a source or a surface the thread idles in 20 ms sleeps and keeps its
					// codec.
					if (source == null || surface == null)
					{
						Thread.Sleep(FrameWaitMs);
						continue;
					}

					// Waits up to 20 ms; a frame that is not H264Frame gives null, and only
					// draining happens.
					var frame = source.GetRawFrame(FrameWaitMs) as H264Frame;
					if (frame != null)
					{
						_statistics.AddInputStatictics();
						foreach (var nalUnit in frame.NalUnits)
							ProcessNalUnit(nalUnit, surface, status);
					}
					// Runs on every pass, even without a new frame, so pictures the codec finishes
					// later are still shown.
					DrainOutputBuffers();
					if (frame != null)
						UpdatePerfomanceStatistics(source);
				}
			}
			catch (Exception e)
			{
				ApplicationManager.Log.LogError(e, "c4f9b2d1-6e3a-4a8f-9d27-5b1e0c8a7f36", "H264DecoderHelper.Decoding", true);
			}
			finally
			{
				// Reached on a normal end and after an exception, so the codec is always released
				// by its own thread.
				ReleaseCodec();
			}
		}

		private void ProcessNalUnit(H264NalUnit nalUnit, Surface surface, DecodingStatus status)
		{
			// The copy keeps the stored SPS and PPS independent of the chunk's buffer.
			var data = CopyData(nalUnit.DataChank);
			switch (nalUnit.Type)
			{
				case NalUnitType.Sps:
					// A repeated identical SPS leaves the codec alone; a different one marks
					// reconfiguration and reports the new size.
					if (_sps != null && IsSame(_sps, data))
						return;
					_sps = data;
					_configurationChanged = true;
					_frameSize = H264Helper.GetSizeFromSps(data);
					RaiseFrameResolutionReceived(_frameSize);
					return;
				case NalUnitType.Pps:
					if (_pps != null && IsSame(_pps, data))
						return;
					_pps = data;
					_configurationChanged = true;
					return;
			}
			if (!H264Helper.IsVideoData(nalUnit.Type))
				return;
			// Reconfigures when there is no codec, the SPS or PPS changed, or the surface was
			// replaced; while either parameter set is still missing the unit is dropped.
			if ((_codec == null || _configurationChanged || _codecSurface != surface) && !ConfigureCodec(surface))
				return;
			// Ticks are 100 ns, so dividing by 10 gives microseconds: 1 s = 10,000,000 ticks
			// becomes 1,000,000 µs; RaiseFrameDrawn multiplies back by 10.
			QueueInput(data, nalUnit.TimeStamp.Ticks / 10, status);
		}

		/// <summary>
		/// False until both the SPS and the PPS have come.
		/// </summary>
		private bool ConfigureCodec(Surface surface)
		{
			if (_sps == null || _pps == null)
				return false;
			// The old codec is stopped before a new one takes the surface.
			ReleaseCodec();

			var format = MediaFormat.CreateVideoFormat(MimeType, _frameSize.Width, _frameSize.Height);
			// MediaFormat takes the H.264 SPS and PPS as the csd-0 and csd-1 codec-specific data.
			format.SetByteBuffer("csd-0", ByteBuffer.Wrap(_sps));
			format.SetByteBuffer("csd-1", ByteBuffer.Wrap(_pps));

			_codec = MediaCodec.CreateDecoderByType(MimeType);
			_codec.Configure(format, surface, null, 0);
			_codec.Start();
			// Indexed by the values DequeueInputBuffer returns.
			_inputBuffers = _codec.GetInputBuffers();
			_codecSurface = surface;
			_configurationChanged = false;
			return true;
		}

		private void QueueInput(byte[] data, long presentationTimeUs, DecodingStatus status)
		{
			// A cleared status ends the wait and the unit is not queued.
			while (status.Active)
			{
				int index = _codec.DequeueInputBuffer(InputWaitUs);
				if (index >= 0)
				{
					var buffer = _inputBuffers[index];
					buffer.Clear();
					// A unit larger than the codec's buffer cannot be decoded; it is dropped.
					int length = data.Length <= buffer.Capacity() ? data.Length : 0;
					buffer.Put(data, 0, length);
					// A length of 0 still hands the buffer back to the codec, so it is not lost.
					_codec.QueueInputBuffer(index, 0, length, presentationTimeUs, 0);
					return;
				}
				// All input buffers are taken while decoded pictures wait to be shown.
				DrainOutputBuffers();
			}
		}

		private void DrainOutputBuffers()
		{
			if (_codec == null)
				return;
			while (true)
			{
				// A timeout of 0 never blocks; the loop ends at TryAgainLater.
				int index = _codec.DequeueOutputBuffer(_bufferInfo, 0);
				if (index >= 0)
				{
					// True renders the picture onto the configured surface while releasing the
					// buffer.
					_codec.ReleaseOutputBuffer(index, true);
					_statistics.AddOutputStatictics();
					RaiseFrameDrawn(_bufferInfo.PresentationTimeUs);
				}
				else if (index == (int)MediaCodecInfoState.TryAgainLater)
					return;
				// OutputFormatChanged and OutputBuffersChanged need nothing: the pictures go
				// straight to the surface.
			}
		}

		private void FlushCodec()
		{
			// Statistics restart with the flush, so intervals from before it are not mixed with
			// new ones.
			_statistics.ResetStatistics();
			if (_codec != null)
				_codec.Flush();
		}

		private void ReleaseCodec()
		{
			if (_codec == null)
				return;
			try
			{
				_codec.Stop();
				_codec.Release();
			}
			catch (Exception e)
			{
				ApplicationManager.Log.LogError(e, "5a2e7c90-1f3b-4d6e-8b4a-9c0d7e2f1a63", "H264DecoderHelper.ReleaseCodec", true);
			}
			// The fields are cleared even when Stop or Release threw, so the next video unit
			// configures a fresh codec.
			_codec = null;
			_inputBuffers = null;
			_codecSurface = null;
		}

		private void UpdatePerfomanceStatistics(IRawFrameProvider source)
		{
			double receivingInterval;
			double renderingInterval;
			// The calculator is fed only when both averages are available.
			if (source.TryGetAvgFrameInterval(out receivingInterval) && _statistics.TryGetAvgFramesRenderingInterval(out renderingInterval))
				_perfomanceCalculator.UpdateStatistics(receivingInterval, renderingInterval);
		}

		private static byte[] CopyData(ByteDataChunk chunk)
		{
			var data = new byte[chunk.Length];
			Array.Copy(chunk.Buffer, chunk.BeginOffset, data, 0, chunk.Length);
			return data;
		}

		private static bool IsSame(byte[] first, byte[] second)
		{
			return ByteDataChunk.IsByteDataChankEqals(new ByteDataChunk(first), new ByteDataChunk(second));
		}

		private void RaiseFrameDrawn(long presentationTimeUs)
		{
			var handler = OnFrameDrawn;
			if (handler == null)
				return;
			// Each tick is 100 ns, so the microseconds are multiplied by 10 to rebuild the UTC
			// time stamp that QueueInput was given.
			var info = new OutputFrameInfo(VideoStreamFormat.H264) { FrameTimeStamp = new DateTime(presentationTimeUs * 10, DateTimeKind.Utc) };
			info.SetFrameSize(_frameSize);
			handler(info);
		}

		private void RaiseFrameResolutionReceived(Size size)
		{
			var handler = FrameResolutionReceived;
			if (handler != null)
				handler(size);
		}

		private void RaiseNotEnoughResourcesForDecoding()
		{
			var handler = NotEnoughReourcesForDecoding;
			if (handler != null)
				handler();
		}

		private sealed class DecodingStatus
		{
			/// <summary>
			/// Volatile because Clear writes it on the caller's thread while the decoding thread
			/// reads it without the lock.
			/// </summary>
			public volatile bool Active = true;
			public Thread Thread;
		}
	}
}
