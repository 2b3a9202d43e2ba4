using System;
using System.Linq;
using Common.Util;

namespace g711audio
{
    /// <summary>
    /// Lookup-based G.711 mu-law decoder. Codes are decoded once in the static constructor, and
    /// later calls only index MuLawToPcmMap.
    /// </summary>
    public static class MuLawDecoder
    {
        /// <summary>
        /// Offset added at encoding. Subtracting it puts the lowest code level at zero.
        /// </summary>
        public const int Bias = 132;
        private static readonly short[] MuLawToPcmMap;

        static MuLawDecoder()
        {
            MuLawToPcmMap = new short[256];

            for (byte i = 0; i < byte.MaxValue; i++)
            {
                MuLawToPcmMap[i] = Decode(i);
            }
        }

        // mu-Law to linear PCM conversion, algorithm taken from CCITT G.711.
        static Int16 Decode(byte mulaw)
        {
            // Mu-law bytes are stored inverted, so the inversion is undone before splitting the
            // byte into sign, segment and mantissa.
            mulaw = (byte)~mulaw;

            int sign = mulaw & 0x80;		/* 10000000	*/
            int position = (mulaw & 0x70) >> 4;	/* 01110000	*/
            int mantisa = mulaw & 0x0F;            /* 00001111	*/

            // Implicit leading mantissa bit. Example: 0xFF inverts to 0, then (0x10 << 1) + 1 =
            // 33, << 2 = 132, minus Bias = 0. Example: 0x00 inverts to 0xFF, giving segment 7 and
            // mantissa 15: 31, 62, 63, << 9 = 32256, minus 132 = 32124, negated to -32124.
            mantisa |= 0x10;                           /* 00010000	*/
            mantisa <<= 1;
            mantisa += 1;
            mantisa <<= position + 2;
            mantisa -= Bias;

            return (Int16)(sign == 0 ? mantisa : -mantisa);
        }

        /// <summary>Convert a single μ-law sample to PCM.</summary>
        /// <param name="mulaw">Including two nibbles for the μ-law encoding of the audio data.</param>
        /// <returns>16-bit signed linear PCM</returns>
        public static Int16 MuLawDecode(byte mulaw)
        {
            return MuLawToPcmMap[mulaw];
        }

        /// <summary>Convert a set of μ-law samples to PCM.</summary>
        /// <param name="data">Including two nibbles for the μ-law encoding of the audio data.</param>
        /// <returns>16-bit signed linear PCM</returns>
        public static Int16[] MuLawDecode(byte[] data)
        {
            var length  = data.Length;
            var decoded = new Int16[length];

            for (var i = 0; i < length; i++) 
            {
                decoded[i] = MuLawToPcmMap[data[i]];
            }

            return decoded;
        }

        /// <summary>Convert a set of μ-law samples to PCM.</summary>
        /// <param name="data">Including two nibbles for the μ-law encoding of the audio data.</param>
        /// <param name="decoded">Receiving the 16-bit signed linear PCM.</param>
        public static void MuLawDecode(byte[] data, out short[] decoded)
        {
            var length  = data.Length;
            decoded = new short[length];

            for (var i = 0; i < length; i++)
            {
                decoded[i] = MuLawToPcmMap[data[i]];
            }
        }

        /// <summary>
        /// Convet MuLaw to byte array of PCM
        /// </summary>
        public static void MuLawDecode(ByteDataChunk data, out byte[] decoded)
        {
            // Output has two bytes per input sample, low byte first, and always starts at index 0
            // whatever BeginOffset is. For example, 400 input bytes give 800.
            var length = data.Length;
            decoded = new Byte[length * 2];

            for (var i = data.BeginOffset; i < data.BeginOffset + length; i++)
            {
                var outIndex = i - data.BeginOffset;
                decoded[2 * outIndex] = (byte)(MuLawToPcmMap[data[i]] & 0xff);
                decoded[2 * outIndex + 1] = (byte)(MuLawToPcmMap[data[i]] >> 8);
            }
        }
    }
}
