/*
 * NAL unit kinds: Empty, Unknow, Frame, Sps, Pps or Text.
 */
namespace Common.Util
{
	public enum NalUnitType
	{
		Empty = 0,
		Unknow, 
		Frame,
		Sps,
		Pps,
		Text
	}
}
