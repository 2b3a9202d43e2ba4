/*
 * Plays 16-bit PCM audio through an Android AudioTrack in stream mode. The constructor sizes the
 * buffer from the platform minimum and sets how many packets the slicer holds and how many must
 * queue before playing. CreateAudioProperty creates the track once. PushAudioFrame writes a frame,
 * then dequeues the next one and pushes it, repeating until the queue empties, when the track is
 * paused. Reset stops and releases the track so it is created again later.
 */
using System;
using Android.Media;
using Manager;
using Common.Helpers;
using Common.Sound;
using Common.Util;

namespace Brirarel.Sound
{
  internal sealed class AudioPlayerAndroid: AudioPlayer
  {
    private AudioTrack _audioTrack;
    private readonly bool _isMono;

    /// <summary>
    /// With two bytes per sample per channel, 8000 Hz mono gives 16000 bytes per second. With a
    /// 640-byte minimum buffer that is 25 packets per second, a slicer of 100 packets, and playback
    /// starting at 62 queued packets (62.5 truncated). Integer division gives 0 packets if the
    /// buffer exceeds one second.
    /// </summary>
    public AudioPlayerAndroid(int sampleRateInHz = 8000, bool isMono = true)
    {
      // теоретическое количество байт в секунду
      BytesInOneSecond = sampleRateInHz * 2 * (isMono ? 1 : 2);
      SampleRateInHz = sampleRateInHz;
      _isMono = isMono;
      BufferSizeInBytes = GetMinBufferSize(sampleRateInHz, isMono);

      // Кол-во единиц звука (посылок AudioFrame) между двумя соседними секундами
      var soundCountInOneSecond = BytesInOneSecond / BufferSizeInBytes;

      // Запас посылок звука в буфере: на 4 секунды
      const int adding = 4;
      // Создаем буфер звука
      CreateSoundSlicer(soundCountInOneSecond * adding);

      // Сколько посылок звука в буфере нужно иметь до начала воспроизведения
      CountBuffersAfterCanStartPlaying = (int)(soundCountInOneSecond * 2.5);

      NeedToPredecodeData = true;
    }

    protected override void CreateAudioProperty(AudioCodecType audioCodec)
    {
      // Later calls do nothing until Reset clears the track.
      if (_audioTrack != null) return;

      try
      {
        // The track has the channels the buffer size was computed for.
        _audioTrack = new AudioTrack(Stream.Music, SampleRateInHz, _isMono ? ChannelConfiguration.Mono : ChannelConfiguration.Stereo, Encoding.Pcm16bit, BufferSizeInBytes, AudioTrackMode.Stream);
      }
      catch (Exception ex)
      {
        ApplicationManager.Log.LogError(ex, "f4a43f6d-17a8-4473-aebf-25cc5b2f2860", " CreateAudioProperty");
      }

      // Задав громкость
      SetVolume(VolumeValue);
    }

    /// <summary>
    /// Nothing is written or requested while no track exists. Each call requests the next packet,
    /// which pushes again, so the call depth grows with the number of packets drained.
    /// </summary>
    protected override void PushAudioFrame(RawFrame audioFrame)
    {
      if (_audioTrack == null) return;

      AudioTimestamp = audioFrame.TimeStamp;
      // Пишем данные
      try
      {
        StartPlayerIfNeed();
        WriteAudioData(audioFrame.Data);
      }
      catch (Exception ex)
      {
        ApplicationManager.Log.LogError(ex, "81313461-faf9-400c-a749-e9ec7daa67f7", " PushAudioFrame");
      }

      RequestNextAudioFrame();
    }

    public override void SetVolume(float value)
    {
      // apply volume on channel
      if (_audioTrack != null)
      {
        try
        {
          // The same value is applied to both channels.
          _audioTrack.SetStereoVolume(value, value);
        }
        catch (Exception ex)
        {
          ApplicationManager.Log.LogError(ex, "605e22ae-ed70-469a-8cfa-478a204355ae", "SetVolume");
        }
      }
    }

    public override void Reset()
    {
      base.Reset();
      if (_audioTrack != null)
      {
        try
        {
          try
          {
            _audioTrack.Stop();
          }
          catch (Exception ex)
          {
            ApplicationManager.Log.LogError(ex, "ad6667db-49df-4c8d-aab3-05d67a06e358", " AudioPlayerReset");
          }
        }
        finally
        {
        // Released and cleared in finally, so a track that failed to stop is still released and
        // dropped, and is never reused.
        _audioTrack.Release();
        _audioTrack = null;
      }
    }
    }

    public void Flush()
    {
      if (_audioTrack != null)
      {
        try
        {
          _audioTrack.Flush();
        }
        catch (Exception ex)
        {
          ApplicationManager.Log.LogError(ex, "d44efc9b-dba0-40ca-b67d-346ef299ad74", "AudioPlayerFlush");
        }
      }
    }

    /// <summary>
    /// A non-positive result or an exception falls back to the current BufferSizeInBytes.
    /// </summary>
    private int GetMinBufferSize(int sampleRate, bool isMono)
    {
      try
      {
        var minBufferSize = AudioTrack.GetMinBufferSize(sampleRate, isMono ? ChannelOut.Mono : ChannelOut.Stereo, Encoding.Pcm16bit);
        return minBufferSize > 0 ? minBufferSize : BufferSizeInBytes;
      }
      catch (Exception ex)
      {
        ApplicationManager.Log.LogError(ex, "0ae2175d-56a9-42f9-b4ef-feffd09134a8", " AudioPlayerAndroid");
      }

      return BufferSizeInBytes;
    }

    private void StartPlayerIfNeed()
    {
      if (Started) return;

      _audioTrack.Play();
      Started = true;
    }

    private void WriteAudioData(ByteDataChunk audioData)
    {
      // Negative status codes become exceptions, which PushAudioFrame logs; other results are
      // accepted.
      var writeResult = _audioTrack.Write(audioData.Buffer, audioData.BeginOffset, audioData.Length);
      switch (writeResult)
      {
        case (int)TrackStatus.Error: throw new Exception("Error");
        case (int)TrackStatus.ErrorBadValue: throw new Exception("Error_Bad_Value");
        case (int)TrackStatus.ErrorInvalidOperation: throw new Exception("Error_Invalid_Operation");
      }
    }

    private void PauseAudioTrack()
    {
      try
      {
        _audioTrack.Pause();
      }
      catch (Exception ex)
      {
        ApplicationManager.Log.LogError(ex, "78c47d1d-9fc5-41c6-8b48-be4580fb57cb", "PauseAudio");
      }

      // With Started cleared, the next pushed frame calls Play again.
      Started = false;
      NeedData = true;
    }

    private void RequestNextAudioFrame()
    {
      var frame = SoundSlicer.DequeueNextSoundPacket();
      if (frame != null)
        PushAudioFrame(frame);
      else
        PauseAudioTrack();
    }
  }
}
