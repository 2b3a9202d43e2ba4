/*
 * Null object for H264NalUnit: Empty type, empty chunk, minimum timestamp and IsNull true.
 */
using System;

namespace Common.Util
{
	public class NullH264NalUnit : H264NalUnit
	{
		public NullH264NalUnit()
			: base(NalUnitType.Empty, new ByteDataChunk(), DateTime.MinValue)
		{
		}

		public override bool IsNull
		{
			get { return true; }
		}
	}
}
