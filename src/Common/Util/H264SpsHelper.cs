/*
 * Parses an H.264 sequence parameter set into public fields and derives the picture's pixel Width
 * and Height. Read wraps the bytes in BitStreamReader, a most-significant-bit-first cursor with
 * Exp-Golomb decoding, and skips four leading bytes. ReadSps then consumes syntax elements
 * strictly in bitstream order, so changing any read shifts every later field. Optional elements
 * are read only when their gating flag or the profile allows, and skipped ones keep their default
 * of 0. ReadVUIParameters and readHRDParameters decode VUI and HRD structures, and AspectRatio
 * wraps the aspect ratio code.
 */
using System;
using System.IO;

namespace Common.Util
{
	/// <summary>
	///     Class provides analysis and extraction of parameters SPS.
	/// </summary>
	public class H264SpsHelper
	{
		/// <summary>
		/// Luma width in pixels, set at the end of ReadSps. It is the number of macroblock columns
		/// times 16, minus two pixels per left and right crop unit. For example, 120 columns
		/// (pic_width_in_mbs_minus1 119) with no cropping give 1920.
		/// </summary>
		public int Width;
		public int Height;

		public int profile_idc;
		public int constraint_set0_flag;
		public int constraint_set1_flag;
		public int constraint_set2_flag;
		public int constraint_set3_flag;
		public int constraint_set4_flag;
		public int constraint_set5_flag;
		public int reserved_zero_2bits;
		public int level_idc;
		public int seq_parameter_set_id;
		public int chroma_format_idc;
		public int residual_colour_transform_flag;
		public int bit_depth_luma_minus8;
		public int bit_depth_chroma_minus8;
		public int qpprime_y_zero_transform_bypass_flag;
		public int seq_scaling_matrix_present_flag;
		public int[] seq_scaling_list_present_flag = new int[12];
		/// <summary>
		/// Rows stay null unless their list's present flag is set. ReadSps allocates 16 entries for
		/// each 4x4 row and 64 for each 8x8 row.
		/// </summary>
		public int[][] ScalingList4x4 = new int[6][];
		public int[] UseDefaultScalingMatrix4x4Flag = new int[6];
		public int[][] ScalingList8x8 = new int[6][];
		public int[] UseDefaultScalingMatrix8x8Flag = new int[6];
		public int log2_max_frame_num_minus4;
		public int pic_order_cnt_type;
		public int log2_max_pic_order_cnt_lsb_minus4;
		public int delta_pic_order_always_zero_flag;
		public int offset_for_non_ref_pic;
		public int offset_for_top_to_bottom_field;
		public int num_ref_frames_in_pic_order_cnt_cycle;
		/// <summary>
		/// Holds up to 256 cycle offsets; ReadSps rejects a larger
		/// num_ref_frames_in_pic_order_cnt_cycle instead of writing past the array.
		/// </summary>
		public int[] offset_for_ref_frame = new int[256];
		public int num_ref_frames;
		public int gaps_in_frame_num_value_allowed_flag;
		public int pic_width_in_mbs_minus1;
		public int pic_height_in_map_units_minus1;
		public int frame_mbs_only_flag;
		public int mb_adaptive_frame_field_flag;
		public int direct_8x8_inference_flag;
		public int frame_cropping_flag;
		public int frame_crop_left_offset;
		public int frame_crop_right_offset;
		public int frame_crop_top_offset;
		public int frame_crop_bottom_offset;
		public int vui_parameters_present_flag;

		public VUIParameters vuiParams;

		/// <summary>
		/// Returns a filled instance or throws. EndOfStreamException comes when the data, or a null
		/// array, ends before the last element; InvalidDataException comes when the reference-frame
		/// cycle count is out of range.
		/// </summary>
		public static H264SpsHelper Read(byte[] bytes)
		{
			// SPS is a stream with an integral number of bytes.
			var bs = new BitStreamReader(bytes);
			var result = new H264SpsHelper();
			SkipHeader(bs);
			ReadSps(result, bs);

			return result;
		}

		/// <summary>
		/// Discards the first four bytes without checking them, so the array must hold four bytes
		/// before the NAL header byte.
		/// </summary>
		private static void SkipHeader(BitStreamReader bs)
		{
			bs.ReadU8();
			bs.ReadU8();
			bs.ReadU8();
			bs.ReadU8();
		}

		private static void ReadSps(H264SpsHelper spsHelper, BitStreamReader bs)
		{
			// The NAL header is read only to advance the cursor; the unit type is not checked.
			bs.ReadU1(); // forbidden_zero_bit
			bs.ReadUn(2); // nal_ref_idc
			bs.ReadUn(5); // nal_unit_type
			spsHelper.profile_idc = bs.ReadU8();
			spsHelper.constraint_set0_flag = bs.ReadU1();
			spsHelper.constraint_set1_flag = bs.ReadU1();
			spsHelper.constraint_set2_flag = bs.ReadU1();
			spsHelper.constraint_set3_flag = bs.ReadU1();
			spsHelper.constraint_set4_flag = bs.ReadU1();
			spsHelper.constraint_set5_flag = bs.ReadU1();
			bs.ReadUn(2); // reserved_zero_2bits
			spsHelper.level_idc = bs.ReadU8();
			spsHelper.seq_parameter_set_id = bs.ReadUe();

			// Only these profile_idc values (High, High 10, 4:2:2, 4:4:4, CAVLC 4:4:4, scalable and
			// multiview) carry chroma format, bit depth and scaling matrices. For other profiles
			// these fields stay 0.
			if (spsHelper.profile_idc == 100 || spsHelper.profile_idc == 110 ||
			    spsHelper.profile_idc == 122 || spsHelper.profile_idc == 144 ||
			    spsHelper.profile_idc == 244 || spsHelper.profile_idc == 44 || spsHelper.profile_idc == 83 ||
			    spsHelper.profile_idc == 86 || spsHelper.profile_idc == 118 || spsHelper.profile_idc == 128 ||
			    spsHelper.profile_idc == 138 || spsHelper.profile_idc == 139 || spsHelper.profile_idc == 134 ||
			    spsHelper.profile_idc == 135)
			{
				spsHelper.chroma_format_idc = bs.ReadUe();
				// Only chroma_format_idc 3 carries this extra bit. It must be read here, or the
				// bit-depth fields after it would be misaligned.
				if (spsHelper.chroma_format_idc == 3)
				{
					spsHelper.residual_colour_transform_flag = bs.ReadU1();
				}
				spsHelper.bit_depth_luma_minus8 = bs.ReadUe();
				spsHelper.bit_depth_chroma_minus8 = bs.ReadUe();
				spsHelper.qpprime_y_zero_transform_bypass_flag = bs.ReadU1();
				spsHelper.seq_scaling_matrix_present_flag = bs.ReadU1();
				if (spsHelper.seq_scaling_matrix_present_flag > 0)
				{
					// Entries 0–5 are 4x4 lists of 16 coefficients, and the rest (two, or six for
					// 4:4:4) are 8x8 lists of 64.
					for (var i = 0; i < (spsHelper.chroma_format_idc != 3 ? 8 : 12); i++)
					{
						spsHelper.seq_scaling_list_present_flag[i] = bs.ReadU1();
						if (spsHelper.seq_scaling_list_present_flag[i] > 0)
						{
							if (i < 6)
							{
								spsHelper.ScalingList4x4[i] = new int[16];
								ReadScalingList(bs, spsHelper.ScalingList4x4[i], 16,
									ref spsHelper.UseDefaultScalingMatrix4x4Flag[i]);
							}
							else
							{
								spsHelper.ScalingList8x8[i - 6] = new int[64];
								ReadScalingList(bs, spsHelper.ScalingList8x8[i - 6], 64,
									ref spsHelper.UseDefaultScalingMatrix8x8Flag[i - 6]);
							}
						}
					}
				}
			}
			spsHelper.log2_max_frame_num_minus4 = bs.ReadUe();
			spsHelper.pic_order_cnt_type = bs.ReadUe();
			// Type 0 adds one field and type 1 adds the cycle of offsets; any other type, such as
			// 2, adds nothing.
			if (spsHelper.pic_order_cnt_type == 0)
			{
				spsHelper.log2_max_pic_order_cnt_lsb_minus4 = bs.ReadUe();
			}
			else if (spsHelper.pic_order_cnt_type == 1)
			{
				spsHelper.delta_pic_order_always_zero_flag = bs.ReadU1();
				spsHelper.offset_for_non_ref_pic = bs.ReadSe();
				spsHelper.offset_for_top_to_bottom_field = bs.ReadSe();
				spsHelper.num_ref_frames_in_pic_order_cnt_cycle = bs.ReadUe();
				// ReadUe can return a negative number when its result overflows int, so both
				// bounds are checked before the loop indexes the fixed array.
				if (spsHelper.num_ref_frames_in_pic_order_cnt_cycle < 0 ||
				    spsHelper.num_ref_frames_in_pic_order_cnt_cycle > spsHelper.offset_for_ref_frame.Length)
					throw new InvalidDataException("num_ref_frames_in_pic_order_cnt_cycle is out of range.");
				for (var i = 0; i < spsHelper.num_ref_frames_in_pic_order_cnt_cycle; i++)
				{
					spsHelper.offset_for_ref_frame[i] = bs.ReadSe();
				}
			}
			spsHelper.num_ref_frames = bs.ReadUe();
			spsHelper.gaps_in_frame_num_value_allowed_flag = bs.ReadU1();
			spsHelper.pic_width_in_mbs_minus1 = bs.ReadUe();
			spsHelper.pic_height_in_map_units_minus1 = bs.ReadUe();
			spsHelper.frame_mbs_only_flag = bs.ReadU1();
			if (spsHelper.frame_mbs_only_flag == 0)
			{
				spsHelper.mb_adaptive_frame_field_flag = bs.ReadU1();
			}
			spsHelper.direct_8x8_inference_flag = bs.ReadU1();
			spsHelper.frame_cropping_flag = bs.ReadU1();
			// Offsets stay 0 when cropping is absent, so the size formulas below need no branch.
			if (spsHelper.frame_cropping_flag > 0)
			{
				spsHelper.frame_crop_left_offset = bs.ReadUe();
				spsHelper.frame_crop_right_offset = bs.ReadUe();
				spsHelper.frame_crop_top_offset = bs.ReadUe();
				spsHelper.frame_crop_bottom_offset = bs.ReadUe();
			}
			spsHelper.vui_parameters_present_flag = bs.ReadU1();
			// Each horizontal crop offset counts as two pixels. For example, 80 columns (minus1 of
			// 79) with a right offset of 4 give 1280 − 8 = 1272.
			spsHelper.Width = (spsHelper.pic_width_in_mbs_minus1 + 1)*16 - spsHelper.frame_crop_left_offset*2 -
			                  spsHelper.frame_crop_right_offset*2;
			// The factor (2 - frame_mbs_only_flag) doubles the height, and the crop unit, when map
			// units are field pairs. For example, 67 map units with frame_mbs_only 1 and bottom
			// crop 4 give 68 × 16 − 8 = 1080; 33 with frame_mbs_only 0 and bottom crop 2 give
			// 2 × 34 × 16 − 8 = 1080.
			spsHelper.Height = (2 - spsHelper.frame_mbs_only_flag)*(spsHelper.pic_height_in_map_units_minus1 + 1)*16 -
			                   (spsHelper.frame_crop_top_offset*2 + spsHelper.frame_crop_bottom_offset*2)*(2 - spsHelper.frame_mbs_only_flag);
		}

		/// <summary>
		/// Delta-decodes one scaling list: each signed delta adjusts the previous value modulo 256.
		/// Once a value of 0 appears, no more bits are read and the last value repeats to the end.
		/// A 0 at the first position sets useDefaultScalingMatrixFlag. For example, a first delta
		/// of −8 gives (8 − 8 + 256) % 256 = 0, so the flag becomes 1 and every entry is 8.
		/// </summary>
		private static void ReadScalingList(BitStreamReader bs, int[] scalingList, int sizeOfScalingList,
			ref int useDefaultScalingMatrixFlag)
		{
			var lastScale = 8;
			var nextScale = 8;

			for (var j = 0; j < sizeOfScalingList; j++)
			{
				if (nextScale != 0)
				{
					var deltaScale = bs.ReadSe();
					nextScale = (lastScale + deltaScale + 256)%256;
					useDefaultScalingMatrixFlag = (j == 0 && nextScale == 0) ? 1 : 0;
				}
				scalingList[j] = (nextScale == 0) ? lastScale : nextScale;
				lastScale = scalingList[j];
			}
		}

		/// <summary>
		/// Reads VUI fields in stream order, each optional group gated by its presence flag. HRD
		/// blocks go through readHRDParameters, and low_delay_hrd_flag is present only if either
		/// HRD block was.
		/// </summary>
		private static VUIParameters ReadVUIParameters(BitStreamReader bs)
		{
			var vuiParams = new VUIParameters();

			vuiParams.aspect_ratio_info_present_flag = bs.ReadU1();
			if (vuiParams.aspect_ratio_info_present_flag > 0)
			{
				// For the Extended_SAR code, fromValue hands back the shared instance, which is
				// what lets the reference comparison below match.
				vuiParams.aspect_ratio = AspectRatio.fromValue(bs.ReadU8());

				if (vuiParams.aspect_ratio == AspectRatio.Extended_SAR)
				{
					vuiParams.sar_width = bs.ReadUn(16);
					vuiParams.sar_height = bs.ReadUn(16);
				}
			}
			vuiParams.overscan_info_present_flag = bs.ReadU1();
			if (vuiParams.overscan_info_present_flag > 0)
			{
				vuiParams.overscan_appropriate_flag = bs.ReadU1();
			}
			vuiParams.video_signal_type_present_flag = bs.ReadU1();
			if (vuiParams.video_signal_type_present_flag > 0)
			{
				vuiParams.video_format = bs.ReadUn(3);
				vuiParams.video_full_range_flag = bs.ReadU1();
				vuiParams.colour_description_present_flag = bs.ReadU1();

				if (vuiParams.colour_description_present_flag > 0)
				{
					vuiParams.colour_primaries = bs.ReadU8();
					vuiParams.transfer_characteristics = bs.ReadU8();
					vuiParams.matrix_coefficients = bs.ReadU8();
				}
			}
			vuiParams.chroma_loc_info_present_flag = bs.ReadU1();
			if (vuiParams.chroma_loc_info_present_flag > 0)
			{
				vuiParams.chroma_sample_loc_type_top_field = bs.ReadUe();
				vuiParams.chroma_sample_loc_type_bottom_field = bs.ReadUe();
			}

			vuiParams.timing_info_present_flag = bs.ReadU1();
			if (vuiParams.timing_info_present_flag > 0)
			{
				// A 32-bit read fills the int's sign bit, so a value with its top bit set comes
				// back negative.
				vuiParams.num_units_in_tick = bs.ReadUn(32);
				vuiParams.time_scale = bs.ReadUn(32);
				vuiParams.fixed_frame_rate_flag = bs.ReadU1();
			}

			var nalHRDParamsPresent = bs.ReadU1();
			if (nalHRDParamsPresent > 0)
				vuiParams.nalHRDParams = readHRDParameters(bs);

			var vclHRDParamsPresent = bs.ReadU1();
			if (vclHRDParamsPresent > 0)
				vuiParams.vclHRDParams = readHRDParameters(bs);

			if (nalHRDParamsPresent > 0 || vclHRDParamsPresent > 0)
			{
				vuiParams.low_delay_hrd_flag = bs.ReadU1();
			}

			vuiParams.pic_struct_present_flag = bs.ReadU1();

			var bitstreamRestrictionPresent = bs.ReadU1();
			if (bitstreamRestrictionPresent > 0)
			{
				vuiParams.bitstreamRestriction = new VUIParameters.BitstreamRestriction();
				vuiParams.bitstreamRestriction.motion_vectors_over_pic_boundaries_flag = bs.ReadU1();
				vuiParams.bitstreamRestriction.max_bytes_per_pic_denom = bs.ReadUe();
				vuiParams.bitstreamRestriction.max_bits_per_mb_denom = bs.ReadUe();
				vuiParams.bitstreamRestriction.log2_max_mv_length_horizontal = bs.ReadUe();
				vuiParams.bitstreamRestriction.log2_max_mv_length_vertical = bs.ReadUe();
				vuiParams.bitstreamRestriction.num_reorder_frames = bs.ReadUe();
				vuiParams.bitstreamRestriction.max_dec_frame_buffering = bs.ReadUe();
			}

			return vuiParams;
		}

		private static HRDParameters readHRDParameters(BitStreamReader bs)
		{
			var hrdParams = new HRDParameters();
			hrdParams.cpb_cnt_minus1 = bs.ReadUe();
			hrdParams.bit_rate_scale = bs.ReadUn(4);
			hrdParams.cpb_size_scale = bs.ReadUn(4);

			// Each array holds cpb_cnt_minus1 + 1 entries, one per schedule, matching the
			// inclusive loop below.
			hrdParams.bit_rate_value_minus1 = new int[hrdParams.cpb_cnt_minus1 + 1];
			hrdParams.cpb_size_value_minus1 = new int[hrdParams.cpb_cnt_minus1 + 1];
			hrdParams.cbr_flag = new int[hrdParams.cpb_cnt_minus1 + 1];

			for (var schedSelIdx = 0; schedSelIdx <= hrdParams.cpb_cnt_minus1; ++schedSelIdx)
			{
				hrdParams.bit_rate_value_minus1[schedSelIdx] = bs.ReadUe();
				hrdParams.cpb_size_value_minus1[schedSelIdx] = bs.ReadUe();
				hrdParams.cbr_flag[schedSelIdx] = bs.ReadU1();
			}

			hrdParams.initial_cpb_removal_delay_length_minus1 = bs.ReadUn(5);
			hrdParams.cpb_removal_delay_length_minus1 = bs.ReadUn(5);
			hrdParams.dpb_output_delay_length_minus1 = bs.ReadUn(5);
			hrdParams.time_offset_length = bs.ReadUn(5);

			return hrdParams;
		}
	}

	/// <summary>
	/// Wraps an aspect ratio code. Only the Extended_SAR code reuses one shared instance; every
	/// other code gets a new object, so those compare equal only through getValue, not by
	/// reference.
	/// </summary>
	public class AspectRatio
	{
		public static AspectRatio Extended_SAR = new AspectRatio(255);
		private readonly int value;

		private AspectRatio(int value)
		{
			this.value = value;
		}

		public static AspectRatio fromValue(int value)
		{
			if (value == Extended_SAR.value)
			{
				return Extended_SAR;
			}
			return new AspectRatio(value);
		}

		public int getValue()
		{
			return value;
		}
	}

	public class HRDParameters
	{
		public int cpb_cnt_minus1;
		public int bit_rate_scale;
		public int cpb_size_scale;

		public int[] bit_rate_value_minus1;
		public int[] cpb_size_value_minus1;
		public int[] cbr_flag;

		public int initial_cpb_removal_delay_length_minus1;
		public int cpb_removal_delay_length_minus1;
		public int dpb_output_delay_length_minus1;
		public int time_offset_length;
	}

	/// <summary>
	/// Reads bits most significant first from a byte array, with _curPos counting bits. Every read
	/// goes through ReadU1, which throws rather than read past the end.
	/// </summary>
	public class BitStreamReader
	{
		private int _curPos;
		private readonly byte[] _bytes;

		public BitStreamReader(byte[] bytes)
		{
			_bytes = bytes;
			_curPos = 0;
		}

		public int ReadU1()
		{
			var byteIndex = _curPos/8;
			// Bit 0 of the stream is the top bit of byte 0. For example, position 10 reads byte 1
			// at bit index 5.
			var bitIndex = 7 - _curPos%8;

			if (_bytes == null || byteIndex >= _bytes.Length)
				throw new EndOfStreamException("Attempt to read beyond the end of the bit stream.");

			var res = ((_bytes[byteIndex] >> bitIndex) & 1);

			_curPos++;

			return res;
		}

		public int ReadUn(int n)
		{
			var res = 0;

			// Bits are shifted in from the right, so the first bit read ends up most significant.
			// An n of 0 or less returns 0 without reading.
			while (n > 0)
			{
				res = res << 1;
				var value = ReadU1();
				res = res | value;
				n--;
			}

			return res;
		}

		public int ReadU8()
		{
			return ReadUn(8);
		}

		/// <summary>
		/// Decodes unsigned Exp-Golomb. It counts zero bits up to the first 1 bit, which the loop
		/// consumes, stopping at 32 zeros; it then reads that many bits and adds 2^zeros − 1. For 0
		/// 0 1 1 1: two zeros, bits 11 = 3, result 3 + 3 = 6. A lone 1 gives 0.
		/// </summary>
		public int ReadUe()
		{
			var res = 0;
			var leadingZerosCount = 0;

			while (ReadU1() == 0 && leadingZerosCount < 32)
			{
				leadingZerosCount++;
			}

			if (leadingZerosCount > 0)
			{
				long readedBits = ReadUn(leadingZerosCount);
				res = (int)((1 << leadingZerosCount) - 1 + readedBits);
			}
			return res;
		}

		/// <summary>
		/// Maps the unsigned code k to a signed value: odd k gives +(k + 1) / 2 and even k gives −k
		/// / 2. So 0, 1, 2, 3 and 4 become 0, 1, −1, 2 and −2.
		/// </summary>
		public int ReadSe()
		{
			int codeNum = ReadUe();
			//Fast pow(-1, x)
			int pow = ((codeNum & 1) << 1) - 1;

			codeNum = (codeNum >> 1) + (codeNum & 1);
			codeNum *= pow;
			return codeNum; // (-1) ^ (k + 1) * Ceil(k / 2)
		}
	}
}
