/*
 * Holds one H.264 NAL unit's type, byte chunk and timestamp, all fixed at construction and
 * read-only afterwards.
 */
using System;

namespace Common.Util
{

    public class H264NalUnit
    {
        public readonly DateTime TimeStamp;
        private readonly NalUnitType _type;

        private readonly ByteDataChunk _byteDataChank;

        /// <summary>
        /// Always false here; being virtual, a derived class may override it.
        /// </summary>
        public virtual bool IsNull
        {
            get { return false; }
        }

        public H264NalUnit(NalUnitType type, ByteDataChunk dataChank, DateTime timeStamp)
        {
            // Rejecting a null chunk here means DataChank never returns null.
            if (dataChank == null) throw new ArgumentNullException("H264NalUnit.Data");
            TimeStamp = timeStamp;
            _type = type;
            _byteDataChank = dataChank;
        }

        public NalUnitType Type
        {
            get { return _type; }
        }

        public ByteDataChunk DataChank
        {
            get { return _byteDataChank; }
        }

    }
}
