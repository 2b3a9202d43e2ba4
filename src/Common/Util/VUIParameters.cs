/*
 * Plain holder of the video usability information of an H.264 sequence parameter set, one public
 * field per syntax element, with HRD parameters and the bitstream restriction as nested objects.
 */
namespace Common.Util
{
	/// <summary>
	/// VUI fields of a sequence parameter set, as H264SpsHelper reads them.
	/// </summary>
	public class VUIParameters
	{
		public int aspect_ratio_info_present_flag;
		public AspectRatio aspect_ratio;
		public int sar_width;
		public int sar_height;
		public int overscan_info_present_flag;
		public int overscan_appropriate_flag;
		public int video_signal_type_present_flag;
		public int video_format;
		public int video_full_range_flag;
		public int colour_description_present_flag;
		public int colour_primaries;
		public int transfer_characteristics;
		public int matrix_coefficients;
		public int chroma_loc_info_present_flag;
		public int chroma_sample_loc_type_top_field;
		public int chroma_sample_loc_type_bottom_field;
		public int timing_info_present_flag;
		/// <summary>
		/// Per the H.264 standard, progressive frame rate is time_scale / (2 × num_units_in_tick):
		/// 60000 and 1001 give 29.97 fps.
		/// </summary>
		public int num_units_in_tick;
		public int time_scale;
		public int fixed_frame_rate_flag;
		public HRDParameters nalHRDParams;
		public HRDParameters vclHRDParams;
		public int low_delay_hrd_flag;
		public int pic_struct_present_flag;
		public BitstreamRestriction bitstreamRestriction;

		public class BitstreamRestriction
		{
			public int motion_vectors_over_pic_boundaries_flag;
			public int max_bytes_per_pic_denom;
			public int max_bits_per_mb_denom;
			public int log2_max_mv_length_horizontal;
			public int log2_max_mv_length_vertical;
			/// <summary>
			/// The most frames that may come before a frame in decoding order yet follow it in
			/// output order.
			/// </summary>
			public int num_reorder_frames;
			public int max_dec_frame_buffering;
		}
	}
}
