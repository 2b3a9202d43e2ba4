// Stand-in of Android.Media's decoder API (MediaCodecList, MediaCodecInfo, MediaCodec,
// MediaFormat, MediaCrypto) (part of the Android stand-in, see README.md). The device has one
// "video/avc" decoder. It decodes no pixels: each queued
// picture NAL unit (IDR or non-IDR slice) yields one output buffer, preceded once by
// INFO_OUTPUT_FORMAT_CHANGED; ReleaseOutputBuffer(i, true) counts a frame on the Surface.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Views;
using Java.Nio;

namespace Android.Media
{
	public partial class MediaCodecList : Java.Lang.Object
	{
		/// <summary>
		/// Fixed at one codec, unlike Android, where this counts every codec the device has. Index
		/// 0 is the only valid one, and it always describes a non-encoder for "video/avc".
		/// </summary>
		public static int CodecCount { get { return 1; } }

		public static MediaCodecInfo GetCodecInfoAt(int index)
		{
			if (index < 0 || index >= CodecCount) throw new ArgumentOutOfRangeException("index");
			return new MediaCodecInfo();
		}
	}

	public sealed partial class MediaCodecInfo : Java.Lang.Object
	{
		public bool IsEncoder { get { return false; } }
		public string[] GetSupportedTypes() { return new[] { MediaFormat.MimetypeVideoAvc }; }
	}

	public sealed partial class MediaCrypto : Java.Lang.Object { }

	/// <summary>
	/// Android's enum also has OutputBuffersChanged (-3). This one leaves it out, and the decoder
	/// here never reports a change of output buffers.
	/// </summary>
	public enum MediaCodecInfoState { OutputFormatChanged = -2, TryAgainLater = -1 }

	/// <summary>
	/// Only the codec-config flag (2, as on Android) is declared. Android's enum also has key-frame
	/// and end-of-stream flags, so no input can mark the end of the stream here.
	/// </summary>
	[Flags]
	public enum MediaCodecBufferFlags { CodecConfig = 2 }

	[Flags]
	public enum MediaCodecConfigFlags { }

	public sealed partial class MediaCodec : Java.Lang.Object
	{
		const int InputCount = 4, OutputCount = 4;

		readonly object _lock = new object();
		MediaFormat _format;
		Surface _surface;
		bool _started, _formatSent;
		ByteBuffer[] _inputs;
		readonly bool[] _inputFree = new bool[InputCount], _outputFree = new bool[OutputCount];
		readonly Queue<long> _pictures = new Queue<long>();

		public static MediaCodec CreateDecoderByType(string type)
		{
			if (type != MediaFormat.MimetypeVideoAvc)
				throw new ArgumentException("no decoder for " + type);
			return new MediaCodec();
		}

		public void Configure(MediaFormat format, Surface surface, MediaCrypto crypto, MediaCodecConfigFlags flags)
		{
			lock (_lock)
			{
				if (_started) throw new InvalidOperationException("configure while executing");
				_format = format;
				_surface = surface;
				if (surface != null) surface.SetVideoSize(format.GetInteger(MediaFormat.KeyWidth), format.GetInteger(MediaFormat.KeyHeight));
			}
		}

		public void Start()
		{
			lock (_lock)
			{
				if (_format == null) throw new InvalidOperationException("start before configure");
				int size = InputSize();
				_inputs = new ByteBuffer[InputCount];
				for (int i = 0; i < InputCount; i++) { _inputs[i] = ByteBuffer.Allocate(size); _inputFree[i] = true; }
				for (int i = 0; i < OutputCount; i++) _outputFree[i] = true;
				_started = true;
				_formatSent = false;
				_pictures.Clear();
			}
		}

		/// <summary>
		/// The stub picks the input buffer size itself, where a real codec chooses it. It takes the
		/// largest of max-input-size, 1 MiB and width*height*3/2. For example, 1920x1080 gives
		/// 3110400 bytes, and 640x480 gives 1048576.
		/// </summary>
		int InputSize()
		{
			int max = _format.ContainsKey(MediaFormat.KeyMaxInputSize) ? _format.GetInteger(MediaFormat.KeyMaxInputSize) : 0;
			return Math.Max(max, Math.Max(1 << 20, _format.GetInteger(MediaFormat.KeyWidth) * _format.GetInteger(MediaFormat.KeyHeight) * 3 / 2));
		}

		public ByteBuffer[] GetInputBuffers() { lock (_lock) { Executing(); return _inputs; } }

		public int DequeueInputBuffer(long timeoutUs)
		{
			return Dequeue(timeoutUs, () =>
			{
				// Back-pressure: no input while the pictures waiting for output fill the output side.
				if (_pictures.Count >= OutputCount) return -1;
				int i = Array.IndexOf(_inputFree, true);
				if (i >= 0) { _inputFree[i] = false; _inputs[i].Clear(); }
				return i;
			});
		}

		public void QueueInputBuffer(int index, int offset, int size, long presentationTimeUs, MediaCodecBufferFlags flags)
		{
			lock (_lock)
			{
				Executing();
				if (index < 0 || index >= InputCount || _inputFree[index]) throw new InvalidOperationException("bad input index " + index);
				if (offset < 0 || size < 0 || offset + size > _inputs[index].Capacity()) throw new ArgumentException("bad size");
				var data = _inputs[index].Slice(offset, size);
				_inputFree[index] = true;
				if ((flags & MediaCodecBufferFlags.CodecConfig) == 0)
					foreach (int type in NalTypes(data))
						if (type == 1 || type == 5)
							_pictures.Enqueue(presentationTimeUs);
				Monitor.PulseAll(_lock);
			}
		}

		/// <summary>nal_unit_type of each NAL unit in Annex-B data (3- or 4-byte start codes); data
		/// without a start code is one NAL unit.</summary>
		static IEnumerable<int> NalTypes(byte[] d)
		{
			bool any = false;
			for (int i = 0; i + 3 < d.Length; i++)
				if (d[i] == 0 && d[i + 1] == 0 && d[i + 2] == 1)
				{
					any = true;
					yield return d[i + 3] & 0x1F;
					i += 2;
				}
			if (!any && d.Length > 0)
				yield return d[0] & 0x1F;
		}

		public int DequeueOutputBuffer(BufferInfo info, long timeoutUs)
		{
			return Dequeue(timeoutUs, () =>
			{
				if (_pictures.Count == 0) return -1;
				if (!_formatSent) { _formatSent = true; return (int)MediaCodecInfoState.OutputFormatChanged; }
				int i = Array.IndexOf(_outputFree, true);
				if (i < 0) return -1;
				_outputFree[i] = false;
				info.Set(0, 0, _pictures.Dequeue(), 0);
				return i;
			});
		}

		/// <summary>Runs take under the lock until it gives other than -1 or the timeout ends
		/// (a negative timeout waits for ever).</summary>
		int Dequeue(long timeoutUs, Func<int> take)
		{
			lock (_lock)
			{
				// One microsecond is 10 ticks, so a timeout of 10000 µs waits at most 10 ms. A
				// negative timeout is clamped to 0 here but then loops in 100 ms waits until take
				// succeeds.
				var end = DateTime.UtcNow.AddTicks(Math.Max(0, timeoutUs) * 10);
				while (true)
				{
					Executing();
					int r = take();
					if (r != -1) return r;
					var left = end - DateTime.UtcNow;
					if (timeoutUs >= 0 && left <= TimeSpan.Zero) return (int)MediaCodecInfoState.TryAgainLater;
					Monitor.Wait(_lock, timeoutUs < 0 ? TimeSpan.FromMilliseconds(100) : left);
				}
			}
		}

		public void ReleaseOutputBuffer(int index, bool render)
		{
			lock (_lock)
			{
				Executing();
				if (index < 0 || index >= OutputCount || _outputFree[index]) throw new InvalidOperationException("bad output index " + index);
				_outputFree[index] = true;
				if (render && _surface != null) _surface.FrameRendered();
				Monitor.PulseAll(_lock);
			}
		}

		public void Flush()
		{
			lock (_lock)
			{
				Executing();
				_pictures.Clear();
				for (int i = 0; i < InputCount; i++) _inputFree[i] = true;
				for (int i = 0; i < OutputCount; i++) _outputFree[i] = true;
				Monitor.PulseAll(_lock);
			}
		}

		public void Stop()
		{
			lock (_lock)
			{
				_started = false;
				_pictures.Clear();
				Monitor.PulseAll(_lock);
			}
		}

		/// <summary>
		/// On Android, a released codec can never be used again. Here Release is only Stop and
		/// keeps the format, so Start works again afterwards.
		/// </summary>
		public void Release() { Stop(); }

		void Executing()
		{
			if (!_started) throw new InvalidOperationException("MediaCodec is not executing");
		}

		public sealed partial class BufferInfo : Java.Lang.Object
		{
			public int Offset { get; set; }
			public int Size { get; set; }
			public long PresentationTimeUs { get; set; }
			public MediaCodecBufferFlags Flags { get; set; }

			public void Set(int newOffset, int newSize, long newTimeUs, MediaCodecBufferFlags newFlags)
			{
				Offset = newOffset; Size = newSize; PresentationTimeUs = newTimeUs; Flags = newFlags;
			}
		}
	}

	public sealed partial class MediaFormat : Java.Lang.Object
	{
		public const string MimetypeVideoAvc = "video/avc";
		public const string KeyMime = "mime", KeyWidth = "width", KeyHeight = "height", KeyMaxInputSize = "max-input-size";

		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static MediaFormat CreateVideoFormat(string mime, int width, int height)
		{
			var f = new MediaFormat();
			f.SetString(KeyMime, mime);
			f.SetInteger(KeyWidth, width);
			f.SetInteger(KeyHeight, height);
			return f;
		}

		public bool ContainsKey(string name) { return _values.ContainsKey(name); }
		public void SetInteger(string name, int value) { _values[name] = value; }
		public void SetString(string name, string value) { _values[name] = value; }
		public void SetByteBuffer(string name, ByteBuffer bytes) { _values[name] = bytes; }
		public int GetInteger(string name) { return (int)_values[name]; }
	}
}
