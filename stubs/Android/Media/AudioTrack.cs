// Stand-in of Android.Media.AudioTrack and its enums (part of the Android stand-in, see
// README.md). The PCM 16-bit data written is appended to a WAV file in the data folder
// (Android.Host.MediaOut.WavPath), whose header sizes are fixed after each write; Play, Pause,
// Stop, Flush and SetStereoVolume are recorded in Android.Host.MediaOut.
using System;
using System.IO;
using System.Text;

namespace Android.Media
{
	public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5 }
	public enum Encoding { Default = 1, Pcm16bit = 2, Pcm8bit = 3 }
	public enum ChannelConfiguration { Default = 1, Mono = 2, Stereo = 3 }
	public enum ChannelOut { Mono = 4, Stereo = 12 }
	public enum AudioTrackMode { Static = 0, Stream = 1 }
	public enum TrackStatus { Success = 0, Error = -1, ErrorBadValue = -2, ErrorInvalidOperation = -3 }
	public enum PlayState { Stopped = 1, Paused = 2, Playing = 3 }

	public partial class AudioTrack : Java.Lang.Object
	{
		readonly int _sampleRate, _channels;
		bool _released;

		public AudioTrack(Stream streamType, int sampleRateInHz, ChannelConfiguration channelConfig, Encoding audioFormat, int bufferSizeInBytes, AudioTrackMode mode)
			: this(sampleRateInHz, channelConfig == ChannelConfiguration.Stereo ? 2 : 1, audioFormat, bufferSizeInBytes) { }

		public AudioTrack(Stream streamType, int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat, int bufferSizeInBytes, AudioTrackMode mode)
			: this(sampleRateInHz, channelConfig == ChannelOut.Stereo ? 2 : 1, audioFormat, bufferSizeInBytes) { }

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

		public void Play() { Check(); PlayState = PlayState.Playing; Android.Host.MediaOut.Record("play"); }
		public void Pause() { Check(); PlayState = PlayState.Paused; Android.Host.MediaOut.Record("pause"); }
		public void Stop() { Check(); PlayState = PlayState.Stopped; Android.Host.MediaOut.Record("stop"); }
		public void Flush() { Check(); Android.Host.MediaOut.Record("flush"); }
		public void Release() { _released = true; Android.Host.MediaOut.Record("release"); }

		public TrackStatus SetStereoVolume(float leftGain, float rightGain)
		{
			if (_released) return TrackStatus.ErrorInvalidOperation;
			Android.Host.MediaOut.Volume = Math.Max(leftGain, rightGain);
			Android.Host.MediaOut.Record(FormattableString.Invariant($"volume {leftGain} {rightGain}"));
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
