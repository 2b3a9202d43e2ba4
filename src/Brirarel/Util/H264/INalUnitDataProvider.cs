/*
 * Hands out H.264 NAL units and clears its pending queue.
 */
using Common.Util;

namespace Brirarel.Util.H264
{
	public interface INalUnitDataProvider
	{
		H264NalUnit GetNalUnit();
		void ClearNalUnitQueue();
	}
}
