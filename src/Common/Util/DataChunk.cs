/*
 * Describes a slice of an array by start offset and length, without copying, and offers an indexer
 * relative to the slice start. ByteDataChunk adds a comparison that checks two slices byte by
 * byte.
 */
using System;

namespace Common.Util
{
	public abstract class DataChunk<T>
	{
		public int BeginOffset { get; set; }
		public int Length { get; set; }
		public T[] Buffer { get; set; }

		protected DataChunk() { }

		protected DataChunk(T[] chunkBuffer)
		{
			Buffer = chunkBuffer;
			BeginOffset = 0;
			Length = chunkBuffer.Length;
		}

		protected DataChunk(T[] chunkBuffer, int beginOffset, int length)
		{
			Buffer = chunkBuffer;
			BeginOffset = beginOffset;
			Length = length;
		}

		public T this[int innerOffset]
		{
			get
			{
				// Only reads check against Length, while writes rely on the array's own bounds
				// check.
				if(innerOffset >= Length)
					throw new IndexOutOfRangeException("innerOffset");

				// Index 2 of a chunk that begins at offset 5 reads Buffer[7].
				return Buffer[BeginOffset + innerOffset];
			}
			set
			{
				Buffer[BeginOffset + innerOffset] = value;
			}
		}
	}

	public class ByteDataChunk : DataChunk<byte>
	{
		public ByteDataChunk() { }

		public ByteDataChunk(byte[] bytes) : base(bytes, 0, bytes.Length) { }

		public ByteDataChunk(byte[] chunkBuffer, int beginOffset, int length) : base(chunkBuffer, beginOffset, length) { }

		public static bool IsByteDataChankEqals(ByteDataChunk dataChank1, ByteDataChunk dataChank2)
		{
			return IsBytesEquals(dataChank1.Buffer, dataChank1.BeginOffset, dataChank1.Length, dataChank2.Buffer, dataChank2.BeginOffset, dataChank2.Length);
		}

		private static bool IsBytesEquals(byte[] bytes1, int offset1, int count1, byte[] bytes2, int offset2, int count2)
		{
			// Null buffers, or a count running past the end of the array, give false. For example,
			// a 10-byte array with offset 8 and count 3 gives false.
			if(bytes1 == null || bytes2 == null || count1 > bytes1.Length - offset1 || count2 > bytes2.Length - offset2)
				return false;

			// Slices of different lengths are unequal, and two empty slices over valid arrays
			// compare equal.
			if(count1 != count2)
				return false;

			for(int i = 0; i < count1; i++)
			{
				if(bytes1[i + offset1] != bytes2[i + offset2])
					return false;
			}

			return true;
		}
	}
}
