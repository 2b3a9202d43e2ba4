using System.Drawing;

namespace Common.Util
{
	/// <summary>
	///     Class contains methods that allow work with H264 stream.
	/// </summary>
	public class H264Helper
	{
		/// <summary>
		///     Method determines that the type of NAL unit contains the codec configuration data.
		/// </summary>
		/// <param name="nalUnitType">Type of NAL unit.</param>
		/// <returns>
		///     If the type of NAL unit contains the codec configuration data then true otherwise false.
		/// </returns>
		public static bool IsInitInfo(NalUnitType nalUnitType)
		{
			return (nalUnitType == NalUnitType.Sps) || (nalUnitType == NalUnitType.Pps);
		}

		/// <summary>
		///     Method to determine that the type of NAL unit contains the broadcast data.
		/// </summary>
		/// <param name="nalUnitType">Type of NAL unit.</param>
		/// <returns>
		///     If the type of NAL unit contains the broadcast data then true otherwise false.
		/// </returns>
		public static bool IsVideoData(NalUnitType nalUnitType)
		{
			// Anything other than SPS, PPS and SEI counts as video, including Unknow and Empty.
			return !((nalUnitType == NalUnitType.Sps) || (nalUnitType == NalUnitType.Pps) ||
			         (nalUnitType == NalUnitType.Text));
		}

		/// <summary>
		///     Method for obtaining the video resolution from the NAL unit SPS.
		/// </summary>
		/// <param name="sps">NAL unit SPS.</param>
		/// <returns>Size of video.</returns>
		public static System.Drawing.Size GetSizeFromSps(byte[] sps)
		{
			// The SPS must still begin with its four-byte start code, because Read skips four
			// bytes before the NAL header.
			var result = H264SpsHelper.Read(sps);
			return new System.Drawing.Size(result.Width, result.Height);
		}

		/// <summary>
		///     Method for obtaining the type NAL unit in the incoming byte.
		/// </summary>
		/// <param name="byteContainingTypeOfNalUnit">Byte of contained type NAL unit.</param>
		/// <returns>Type NAL unit.</returns>
		public static NalUnitType GetNalUnitType(byte byteContainingTypeOfNalUnit)
		{
			// The low five bits of the NAL header byte are nal_unit_type. 1 (non-IDR slice) and 5
			// (IDR slice) both map to Frame, and 6 (SEI) maps to Text.
			switch (byteContainingTypeOfNalUnit & 0x1F)
			{
				case 1:
				case 5:
					return NalUnitType.Frame;
				case 6:
					return NalUnitType.Text;
				case 7:
					return NalUnitType.Sps;
				case 8:
					return NalUnitType.Pps;
				default:
					return NalUnitType.Unknow;
			}
		}
	}
}
