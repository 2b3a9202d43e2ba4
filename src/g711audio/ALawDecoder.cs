using System;
using System.Linq;

namespace g711audio
{
    /// <summary>
    /// Lookup-based G.711 A-law decoder. All 256 codes are decoded once in the static constructor,
    /// so every byte value is a valid index into ALawToPcmMap.
    /// </summary>
    public static class ALawDecoder 
    {
        private static readonly short[] ALawToPcmMap;

        static ALawDecoder() 
        {
            ALawToPcmMap = new short[256];

            // The counter is an int because a byte counter can never exceed byte.MaxValue, so this
            // condition would never end the loop.
            for (int i = 0; i <= byte.MaxValue; i++) 
            {
                ALawToPcmMap[i] = Decode((byte)i);
            }
        }

        // A-Law to linear PCM conversion, algorithm taken from CCITT G.711.
        static Int16 Decode(byte alaw)
        {
            // Example: 0x55 XORs to 0x80. That gives sign set, segment 0 and mantissa 0, so (0 <<
            // 4) + 8 = 8, returned as -8.
            alaw ^= 0xD5;		/* XOR with 0xD5 - CCITT V.36 example had 0x55, but alaw has each bit inverted */

            int sign     = alaw & 0x80;	/* 1000000 */
            int position = (alaw & 0x70) >> 4;	/* 1110000 */
            int mantisa  = alaw & 0x0F;		/* 0001111 */

            mantisa <<= 4;			/* Quant. level to PCM */
            mantisa += 0x08;		/* mid interval */

            if (position != 0)
            {
                mantisa += 0x100;                  /* Add segment bit */
            }

            if (position > 1)
            {
                // Example: after the XOR, 0x21 gives segment 2 and mantissa 1: 1 << 4 = 16, + 8 =
                // 24, + 0x100 = 280, then << 1 = 560.
                mantisa <<= position - 1;	/* Map segment (exponent) */
            }

            return (Int16)(sign == 0 ? mantisa : -mantisa);
        }

        /// <summary>Converts sample from A-Law to PCM sample.</summary>
        public static Int16 ALawDecode(byte alaw)
        {
            return ALawToPcmMap[alaw];
        }

        /// <summary>Converts samples from ALaw to PCM.</summary>
        public static Int16[] ALawDecode(byte[] data)
        {
            var length  = data.Length;
            var decoded = new Int16[length];

            for (var i = 0; i < length; i++)
            {
                decoded[i] = ALawToPcmMap[data[i]];
            }

            return decoded;
        }

        /// <summary>Converts samples from ALaw to PCM.</summary>
        public static void ALawDecode(byte[] data, out short[] decoded)
        {
            var length  = data.Length;
            decoded = new Int16[length];

            for (var i = 0; i < length; i++)
            {
                decoded[i] = ALawToPcmMap[data[i]];
            }
        }
        /// <summary>
        /// Writes 16-bit little-endian PCM with two output bytes per input sample, low byte first.
        /// </summary>
        public static void ALawDecode(byte[] data, out byte[] decoded)
        {
            var length = data.Length;
            decoded = new Byte[length * 2];

            for (var i = 0; i < length; i++)
            {
                decoded[2 * i] = (byte)(ALawToPcmMap[data[i]] & 0xff);
                decoded[2 * i + 1] = (byte)(ALawToPcmMap[data[i]] >> 8);
            }
        }
    }
}
