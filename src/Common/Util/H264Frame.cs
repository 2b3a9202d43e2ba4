/*
 * Splits an H.264 frame's data into NAL units when constructed, tagging each with its type and the
 * frame's timestamp.
 */
using System;
using System.Collections.Generic;
using Common.Helpers;

namespace Common.Util
{                                              
    public class H264Frame : RawFrame
    {
        public readonly List<H264NalUnit> NalUnits = new List<H264NalUnit>(10);
        private const int _markerSize = 4;

        public H264Frame(ByteDataChunk data, string contentType, DateTime timeStamp, DateTime receivedTime) : base(data, contentType, timeStamp, receivedTime)
        {
            DataHelper.SplitDataOnNalUnits(AddNalUnitToList, Data);
        }

        private void AddNalUnitToList(byte[] buffer, int off, int len)
        {
            // The type comes from the byte after the 4-byte start marker, e.g. a unit at offset
            // 100 reads buffer[104]; a null buffer or a unit under 5 bytes gets Unknow.
            var nalType = buffer != null && len >= 5 ? H264Helper.GetNalUnitType(buffer[off + _markerSize]) : NalUnitType.Unknow;
            NalUnits.Add(new H264NalUnit(nalType, new ByteDataChunk(buffer, off, len), TimeStamp));
        }
    }
   
}
