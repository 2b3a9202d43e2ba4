using System;
using Common.Helpers;
using Common.Util;

namespace Common.Sound
{
    /// <summary>
    /// AudioPlayer "слушает" пришедшие звуковые данные и производит их воспроизведение
    /// аудио данные помещаются в аудио плеер с различным временным интервалом, который
    /// зависит от скорости сети.
    /// AudioPlayer реализует "свое" простое алгоритм расчета размера jitter buffer.
    /// </summary>
    public abstract class AudioPlayer
    {
        #region Protected properties

        #region Settings

        /// <summary>
        /// Идеальная частота дискретизации в герцах (hz) на данный момент она зафиксирована и равно 8 кГц,
        /// однако функция обработчик возникновения ивента PlayCompletedHandler(ByteDataChunk audioSamples)
        /// которая возвращает аудио данные в виде блока байт, автоматически будет подстраиваться
        /// под конкретное устройство. К примеру:
        /// идельный вариант частоты дискретизации это 8кГц, но во многих телефонах этого диапазона недостаточно
        /// поэтому, callback заполнит аудио данные согласно специфики конкретного телефона. К примеру на 
        /// HTC g1 частота 16кГц, но ведь идельным вариантом все-таки остается 8кГц, поэтому, функция
        /// обратного вызова заполнит только 8кГц данных, вне зависимости от используемого устройства.
        /// </summary>
        protected int SampleRateInHz = 8000;

        /// <summary>
        /// At 8000 bytes per second, the default BufferSizeInBytes of 800 covers 100 ms.
        /// </summary>
        protected int BytesInOneSecond = 8000;

        /// <summary>
        /// Используется при создании BufferSizeInBytes
        /// </summary>
        protected int CountBuffersAfterCanStartPlaying;

        /// <summary>
        /// Размер буфера в байтах, которые будут скопированы в буффер воспроизведения.
        /// Это важный параметр, который влияет на качество звучания и данные по умолчанию
        /// выбираются самые "оптимальные".
        /// </summary>
        protected int BufferSizeInBytes = 800;

        /// <summary>
        /// Устанавливается в true вызовом Start() и в false - вызовом Stop()
        /// </summary>
        protected volatile bool Started = false;

        /// <summary>
        /// Объект блокировки
        /// </summary>
        protected object LockObg = new object();

        /// <summary>
        /// Признак установливающий "потребность" в звуке
        /// </summary>
        protected volatile bool NeedData = true;
        /// <summary>
        /// Объект порционирующий входящий звук
        /// </summary>
        protected OutputSoundSlicer SoundSlicer;
        #endregion //Settings

        /// <summary>
        /// Audio side of the comparison made in CalculateAudioVideoDelay.
        /// </summary>
        protected DateTime AudioTimestamp;
        #endregion //Protected properties

        /// <summary>
        /// Holds milliseconds. It is written without taking LockObg.
        /// </summary>
        public double DelayAudioVideo = 0;


        /// <summary>
        /// Указывает является ли кодек уже готовым для воспроизведения или его придется декодировать.
        /// </summary>
        public  bool NeedToPredecodeData;

        #region Public methods

        /// <summary>
        /// The slicer takes BufferSizeInBytes as its portion size when it is created, so later
        /// changes to BufferSizeInBytes only apply to a new slicer. This must run before
        /// EnqueueAudioData, which uses SoundSlicer without a null check.
        /// </summary>
        protected virtual void CreateSoundSlicer(int maxQueueSize)
        {
            SoundSlicer = new OutputSoundSlicer(BufferSizeInBytes, maxQueueSize);
        }

        public abstract void SetVolume(float value);

        public void EnqueueAudioData(RawFrame data, AudioCodecType codec)
        {
            // Codec parameters are settled before any data is queued. Trimming comes before
            // SendSound, so the portions about to be added are never among those dropped.
            SetAudioParams(codec);
            SoundSlicer.ClearPortionQueueIfItIsFull();
            SoundSlicer.SendSound(data, NeedToPredecodeData);

            StartPlayerIfNeeded();
        }

        /// <summary>
        /// Сброс AudioStream.
        /// </summary>
        public virtual void Reset()
        {
            lock (LockObg)
            {
                Started = false;
                // With NeedData true, playback waits again until CountBuffersAfterCanStartPlaying
                // portions are queued.
                NeedData = true;
                // Resetting to None makes the next EnqueueAudioData see a codec change and call
                // CreateAudioProperty again.
                _audioCodec = AudioCodecType.None;
                if (SoundSlicer != null)
                    SoundSlicer.Reset();
            }
        }
        #endregion //Public methods

        private AudioCodecType _audioCodec = AudioCodecType.None;
        protected float VolumeValue = 1f;

        public float Volume
        {
            get
            {
                lock (LockObg)
                    return VolumeValue;
            }
            set
            {
                // SetVolume runs while LockObg is held, so an override must not wait on another
                // thread that takes LockObg.
                lock (LockObg)
                {
                    VolumeValue = value;
                     SetVolume(value);
                }
            }
        }


        public AudioCodecType AudioCodec
        {
            get
            {
                lock (LockObg)
                {
                    return _audioCodec;
                }
            }
            set
            {
                lock (LockObg)
                {
                    _audioCodec = value;
                }
            }
        }

        public void CalculateAudioVideoDelay(DateTime videoFrameTimeStamp)
        {
            // Positive when the video frame is later than the audio timestamp. For example, a
            // video frame 200 ms ahead gives 200.
            DelayAudioVideo = (videoFrameTimeStamp - AudioTimestamp).TotalMilliseconds;
        }

        #region Private methods

        private void SetAudioParams(AudioCodecType codec)
        {
            lock (LockObg)
            {
                // Audio properties are rebuilt only when the codec changes, so a steady stream
                // costs one comparison per packet.
                if (_audioCodec != codec)
                {
                    _audioCodec = codec;
                    CreateAudioProperty(codec);
                }
            } 
        }

        protected abstract void CreateAudioProperty(AudioCodecType audioCodec);

        private void StartPlayerIfNeeded()
        {
            var portQueueCount = SoundSlicer.PortionQueueCount();
            // NeedData is cleared before dequeuing, so this method pushes at most one portion. It
            // then pushes nothing until NeedData is set true again.
            if (NeedData && portQueueCount >= CountBuffersAfterCanStartPlaying)
            {
                NeedData = false;

                var frame = SoundSlicer.DequeueNextSoundPacket();
                if (frame != null)
                {
                    // Pushing under LockObg keeps this from interleaving with Reset or with volume
                    // changes.
                    lock (LockObg)
                        PushAudioFrame(frame);
                }
            }
        }

        protected abstract void PushAudioFrame(RawFrame audioFrame);

        #endregion //Private methods
    }
}
