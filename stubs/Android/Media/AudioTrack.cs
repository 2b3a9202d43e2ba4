// Stand-in of Android.Media.AudioTrack and its enums (part of the Android stand-in, see
// README.md). The PCM 16-bit data written is appended to a WAV file in the data folder
// (Android.Host.MediaOut.WavPath), whose header sizes are fixed after each write; the volume
// set is kept in Android.Host.MediaOut.Volume.
using System;

namespace Android.Media
{
	public enum Stream { Music = 3 }
	public enum Encoding { Pcm16bit = 2 }
	public enum ChannelConfiguration { Mono = 2, Stereo = 3 }
	public enum ChannelOut { Mono = 4, Stereo = 12 }
	public enum AudioTrackMode { Stream = 1 }
	public enum TrackStatus { Success = 0, Error = -1, ErrorBadValue = -2, ErrorInvalidOperation = -3 }
	public enum PlayState { Stopped = 1, Paused = 2, Playing = 3 }

	public partial class AudioTrack : Java.Lang.Object
	{
		readonly int _sampleRate, _channels;
		bool _released;

		public AudioTrack(Stream streamType, int sampleRateInHz, ChannelConfiguration channelConfig, Encoding audioFormat, int bufferSizeInBytes, AudioTrackMode mode)
			: this(sampleRateInHz, channelConfig == ChannelConfiguration.Stereo ? 2 : 1, audioFormat, bufferSizeInBytes) { }

		AudioTrack(int sampleRate, int channels, Encoding format, int bufferSize)
		{
			if (format != Encoding.Pcm16bit || sampleRate < 4000 || sampleRate > 192000 || bufferSize <= 0)
				throw new ArgumentException("Invalid audio parameters");
			_sampleRate = sampleRate;
			_channels = channels;
			PlayState = PlayState.Stopped;
		}

		public PlayState PlayState { get; private set; }

		/// <summary>100 ms of sound.</summary>
		public static int GetMinBufferSize(int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat)
		{
			if (audioFormat != Encoding.Pcm16bit || sampleRateInHz < 4000 || sampleRateInHz > 192000)
				return (int)TrackStatus.ErrorBadValue;
			return sampleRateInHz / 10 * 2 * (channelConfig == ChannelOut.Stereo ? 2 : 1);
		}

		public void Play() { Check(); PlayState = PlayState.Playing; }
		public void Pause() { Check(); PlayState = PlayState.Paused; }
		public void Stop() { Check(); PlayState = PlayState.Stopped; }
		public void Flush() { Check(); }
		public void Release() { _released = true; }

		public TrackStatus SetStereoVolume(float leftGain, float rightGain)
		{
			if (_released) return TrackStatus.ErrorInvalidOperation;
			Android.Host.MediaOut.Volume = Math.Max(leftGain, rightGain);
			return TrackStatus.Success;
		}

		/// <summary>Bytes written (appended to the WAV file), or ErrorInvalidOperation once released.</summary>
		public int Write(byte[] audioData, int offsetInBytes, int sizeInBytes)
		{
			if (_released) return (int)TrackStatus.ErrorInvalidOperation;
			if (audioData == null || offsetInBytes < 0 || sizeInBytes < 0 || offsetInBytes + sizeInBytes > audioData.Length)
				return (int)TrackStatus.ErrorBadValue;
			Android.Host.MediaOut.AppendWav(audioData, offsetInBytes, sizeInBytes, _sampleRate, _channels);
			return sizeInBytes;
		}

		void Check()
		{
			if (_released) throw new InvalidOperationException("AudioTrack released");
		}
	}
}
