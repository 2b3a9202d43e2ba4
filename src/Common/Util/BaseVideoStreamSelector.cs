/*
 * Picks which of a device's video streams to play: the main or alternative stream when it is H264
 * and allowed, otherwise the mobile stream, which is MJPEG. With no H264 decoder, the mobile
 * stream is chosen. Choose stores the pick for GetSelectedStream and GetSelectedStreamFormat, and
 * before any Choose call both report NotSelected. Subclasses supply the decoder check.
 */
using Common.Helpers;

namespace Common.Util
{
	public abstract class BaseVideoStreamSelector
	{
		private readonly VideoStreamFormat _mainStreamType;
		private readonly VideoStreamFormat _altStreamType;
		private StreamType _selectedStream = StreamType.NotSelected;

		protected BaseVideoStreamSelector(VideoStreamFormat mainStreamType, VideoStreamFormat altStreamType)
		{
			_mainStreamType = mainStreamType;
			_altStreamType = altStreamType;
		}

		public virtual StreamType Choose(bool possibleToDecodeMainStream = true, bool possibleToDecodeAltStream = true)
		{
			_selectedStream = ChooseStream(possibleToDecodeMainStream, possibleToDecodeAltStream);
			return _selectedStream;
		}

		public StreamType GetSelectedStream()
		{
			return _selectedStream;
		}

		public bool CanSwithVideoStream()
		{
			// True when either stream is H264 and a decoder exists.
			return (_mainStreamType == VideoStreamFormat.H264 || _altStreamType == VideoStreamFormat.H264) &&
			       IsH264CodecContains();
		}

		public VideoStreamFormat GetSelectedStreamFormat()
		{
			switch(_selectedStream)
			{
				case StreamType.Main:
					return _mainStreamType;
				case StreamType.Alternative:
					return _altStreamType;
				case StreamType.Mobile:
					return VideoStreamFormat.MJPEG;
				default:
					return VideoStreamFormat.NotSelected;
			}
		}

		public abstract bool IsH264CodecContains();

		private StreamType ChooseStream(bool possibleToDecodeMainStream = true, bool possibleToDecodeAltStream = true)
		{
			if(!IsH264CodecContains())
				return StreamType.Mobile;

			// The main stream wins when both streams are H264 and allowed.
			if(possibleToDecodeMainStream)
				if(_mainStreamType == VideoStreamFormat.H264)
					return StreamType.Main;

			// With main MJPEG, alternative H264, a decoder present and both allowed, the result is
			// Alternative. With the alternative disallowed, it is Mobile.
			return possibleToDecodeAltStream
			       		? (_altStreamType == VideoStreamFormat.H264 ? StreamType.Alternative : StreamType.Mobile)
			       		: StreamType.Mobile;
		}
	}
}
