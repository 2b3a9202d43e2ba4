using System;
using Common.Helpers;
using Common.Util;

namespace Common.Sound
{
    /// <summary>
    /// Класс порционирует сервер звук на пакеты указанного размера,
    /// созвучно размеру одного буфера когда требуется начать воспроизведение
    /// для всей звуковой концепции мы требуем несколько таких буферов, в этом
    /// его предназначение, на выходе очередь из таких залиндинных "порций"
    /// </summary>
    public class OutputSoundSlicer
    {
        /// <summary>
        /// Portion size given to BlocksReader. Frames no longer than this are queued whole.
        /// </summary>
        private readonly int _soundPayloadSize;

        private readonly BlocksReader _blocksReader; 
        private readonly DataQueue<RawFrame> _portionQueue;

        public OutputSoundSlicer(int soundPayloadSize, int maxQueueSize)
        {
            _soundPayloadSize = soundPayloadSize;
            _blocksReader = new BlocksReader(_soundPayloadSize);
            _portionQueue = new DataQueue<RawFrame>(maxQueueSize, false, false);
        }

        private ByteDataChunk PrepareAudioData(ByteDataChunk inputAudioData)
        {
            byte[] decoded;
            g711audio.MuLawDecoder.MuLawDecode(inputAudioData, out decoded);
            return new ByteDataChunk(decoded);
        }

        public void SendSound(RawFrame frame, bool preDecodeData)
        {
            var soundData = preDecodeData ? PrepareAudioData(frame.Data) : frame.Data;

            // The comparison uses the decoded length. With pre-decoding, 400 mu-law bytes become
            // 800 PCM bytes and still fit an 800-byte payload.
            if (soundData.Length <= _soundPayloadSize)
            {
                #region Код на обработку малых пачек звука.

                // The original frame is queued as-is, so it must carry the decoded data when
                // pre-decoding is on.
                if (preDecodeData)
                    frame.ChangeData(soundData);

                _portionQueue.Enqueue(frame);
                #endregion
            }
            else
            {
                #region Код на обработку больших пачек звука

                // this request creates Payload with the same size as audioEvent
                // there is definetly  high percent than this chunk would be  differ
                // from others, so client should to check fo it while constructing
                // we didnt do it to ommited unecccesary headache with creating buffer and constructing data
                var data = _blocksReader.ProcessDataBlockByBlock(soundData);
                // All portions cut from one frame keep that frame's content type and timestamps.
                if (data != null)
                    foreach (var item in data)
                    {
                        // Each block is copied into its own array, so the queued frame holds only
                        // its own bytes rather than a view into item.Buffer.
                        var block = new Byte[item.Length];
                        Buffer.BlockCopy(item.Buffer, item.BeginOffset, block, 0, item.Length);
                        _portionQueue.Enqueue(new RawFrame(new ByteDataChunk(block), frame.ContentType,
                                                                frame.TimeStamp, frame.ReceivedTime));
                    }

                #endregion
            }
        }

        /// <summary>
        /// Caps latency by dropping old audio instead of letting it pile up. Example: Capacity 100
        /// triggers at 75 queued frames and drops the 50 oldest. With integer division, Capacity 3
        /// triggers at 2 and drops 1.
        /// </summary>
        public void ClearPortionQueueIfItIsFull()
        {
            //если количество фреймов достигло 3/4 размера очереди,
            //то выбрасываем самые старые в количестве половины размера очереди
            if (_portionQueue.Count >= _portionQueue.Capacity * 3 / 4)
            {
                for (int i = 0; i < _portionQueue.Capacity / 2; i++)
                {
                    _portionQueue.Dequeue();
                }
            }
        }

        public RawFrame DequeueNextSoundPacket()
        {                                     
             return _portionQueue.Dequeue();
        }

        public int PortionQueueCount()
        {
            return _portionQueue.Count;
        }

        /// <summary>
        /// Queue and reader are cleared together, so nothing buffered before the reset is played
        /// afterwards.
        /// </summary>
        public void Reset()
        {
            _portionQueue.Clear();
            _blocksReader.Reset();
        }
    }
}
