/*
 * Holds a server address and credentials and turns them into a video request URL.
 * ChannelConnectionParams adds channel, frame size, stream type, mode, sound and frame rate, and
 * its CreateQuery builds the live query; ArchiveChannelConnectionParams overrides CreateQuery to
 * add start time, speed and direction. Callers go through GetQueryString, which dispatches to
 * whichever override the object has. Frame size is made landscape in the constructor, so
 * resolutionX is always the longer side.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace Common.Helpers
{
	public class ConnectionParams
	{
		public readonly string Url;
		public readonly string User;
		public readonly string Password;

		public ConnectionParams(string url, string user, string password)
		{
			Url = url;
			User = user;
			Password = password;
		}

		/// <summary>
		/// Percent-encodes a credential for the query string; null or empty comes back unchanged,
		/// and string.Format writes null as nothing, giving e.g. login= with no value.
		/// </summary>
		internal static string EscapeQueryValue(string value)
		{
			return string.IsNullOrEmpty(value) ? value : Uri.EscapeDataString(value);
		}
	}

	public class ChannelConnectionParams : ConnectionParams
	{

		public readonly Guid Id;
		public readonly Size FrameSize;
		public readonly VideoMode Mode;
		public readonly StreamType VideoStreamType;
		public readonly VideoStreamFormat VideoFormat;
		public readonly bool SoundSupport;
		public readonly int Fps;

        public ChannelConnectionParams(ConnectionParams param, Guid id, Size frameSize, StreamType streamType, VideoStreamFormat videoFormat, VideoMode mode, bool soundSupport,int fps)
                : base(param.Url, param.User, param.Password)
        {
            Id = id;
            Fps = fps;
            Mode = mode;
            FrameSize = CorrectFrameSize(frameSize);
            VideoStreamType = streamType;
            VideoFormat = videoFormat;
            SoundSupport = soundSupport;
        }

		public string GetQueryString() {
			return CreateQuery();
		}

		protected virtual string CreateQuery() {
			string addr = (VideoStreamType == StreamType.Mobile) ? "mobile" : "video";

			string req = string.Format("{0}/{1}?channelid={2}&login={3}&password={4}", Url, addr, Id,
				EscapeQueryValue(User), EscapeQueryValue(Password));
			// Only mobile streams get resolution and fps; fullscreen is on exactly when Mode is
			// FullScreenRT or Ptz, the same two modes that allow sound below.
			if (VideoStreamType == StreamType.Mobile)
                req += string.Format("&resolutionX={0}&resolutionY={1}&fps={2}&fullscreen={3}", 
                    FrameSize.Width, FrameSize.Height, Fps, !( Mode != VideoMode.FullScreenRT && Mode!=VideoMode.Ptz ) ? "on" : "off");

			if (SoundSupport && (Mode == VideoMode.FullScreenRT || Mode == VideoMode.Ptz))
				req += "&sound=on&soundformat=g711u";

			if (VideoStreamType == StreamType.Alternative)
				req += "&streamtype=alternative";

			return req;
		}

		/// <summary>
		/// correct window orientation
		/// </summary>
		private Size CorrectFrameSize(Size frameSize) {
			int height = frameSize.Height;
			int width = frameSize.Width;
			// Swaps the sides so width is never smaller than height, e.g. 480x800 becomes 800x480;
			// a square size is kept.
			if (height > width) {
				width = frameSize.Height;
				height = frameSize.Width;
			}
			return new Size(width, height);
		}
	}

	public class ArchiveChannelConnectionParams : ChannelConnectionParams
	{
		public string Time;
		public float Speed;
		public bool IsArchiveForward;

		public ArchiveChannelConnectionParams(ConnectionParams param, Guid id, Size frameSize, StreamType streamType, VideoStreamFormat videoFormat, VideoMode mode, bool soundSupport, int fps, string time, float speed, bool isForward)
			: base(param, id, frameSize, streamType, videoFormat, mode, soundSupport, fps) {
			Time = time;
			Speed = speed;
			IsArchiveForward = isForward;
		}

		protected override string CreateQuery() {
			string addr = (VideoStreamType == StreamType.Mobile) ? "mobile" : "video";

			// Speed uses the invariant culture so 0.5 is written as 0.5 and not 0,5; string.Format
			// writes IsArchiveForward as True or False, and resolution and fps are sent for every
			// stream type here.
			string query = string.Format("{0}/{1}?mode=archive&startTime={2}&speed={3}&channelid={4}&login={5}&password={6}&resolutionX={7}&resolutionY={8}&fps={9}&isForward={10}",
				Url, addr,
				Time,
				Speed.ToString(CultureInfo.InvariantCulture),
				Id, EscapeQueryValue(User), EscapeQueryValue(Password),
				FrameSize.Width, FrameSize.Height, Fps, IsArchiveForward);
			// Sound is requested only at exactly normal speed, so any other rate plays silently
			// even when SoundSupport is set.
			if (Speed == 1 && SoundSupport)
				query += "&sound=on&soundformat=g711u";

			return query;
		}
	}
}
