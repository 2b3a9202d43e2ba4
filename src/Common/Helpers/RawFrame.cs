/*
 * Holds one frame's byte payload together with its content type, its own timestamp and the time it
 * was received. All of these are set by the constructor, and only the payload can be replaced
 * afterwards.
 */
using System;
using Common.Util;

namespace Common.Helpers
{
    public class RawFrame
    {
        public ByteDataChunk Data { get; private set; }
        public string ContentType { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public DateTime ReceivedTime { get; private set; }

        public RawFrame(ByteDataChunk data, string contentType, DateTime timeStamp, DateTime receivedTime)
        {
            // Only the data is checked for null; the content type may be null.
            if (data == null)
                throw new ArgumentNullException("RawFrame.Data");

            Data = data;
            TimeStamp = timeStamp;
            ContentType = contentType;
            ReceivedTime = receivedTime;
        }

        /// <summary>
        /// Swaps the payload while keeping the type and both times.
        /// </summary>
        public void ChangeData(ByteDataChunk byteDataChunk)
        {
            Data = byteDataChunk;
        }
    }
}
