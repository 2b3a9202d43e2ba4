/*
 * Cuts a byte range into pieces at each occurrence of a separator sequence, which FindArray
 * locates with a plain byte-by-byte scan. Each piece starts at a separator and runs to the next
 * one or to the end of the range; bytes before the first separator are dropped. One overload
 * copies the pieces into new arrays. SplitData instead passes (buffer, offset, length) to a
 * delegate without copying, and the ByteDataChunk overload applies it with the fixed four-byte
 * _pattern. ConcatByteDataChunks joins two chunks into a fresh buffer.
 */
using System;
using System.Collections.Generic;

namespace Common.Util
{
	public static class DataHelper
	{
		private static readonly byte[] _pattern = new byte[] {0x0, 0x0, 0x0, 0x1};

		/// <summary>
		/// Returns the absolute index of the first match inside [startIndex, startIndex + count),
		/// or -1 when that range is shorter than the pattern. Only startIndex is range-checked, so
		/// callers must keep the whole range inside arraySource.
		/// </summary>
		private static int FindArray(byte[] arraySource, byte[] arrayPattern, int startIndex, int count)
		{
			if (arraySource == null)
				throw new ArgumentNullException("arraySource");
			if (arrayPattern == null)
				throw new ArgumentNullException("arrayPattern");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count");
			if ((startIndex < 0) || (startIndex > arraySource.Length))
				throw new ArgumentOutOfRangeException("startIndex");

			if (count < arrayPattern.Length)
				return -1;

			var lastPosition = startIndex + count - arrayPattern.Length;

			for (var i = startIndex; i <= lastPosition; ++i)
				if (PatternExists(arraySource, i, arrayPattern))
					return i;

			return -1;
		}

		private static bool PatternExists(byte[] arraySource, int arrayOffset, byte[] arrayPattern)
		{
			for (var i = 0; i < arrayPattern.Length; ++i)
				if (arraySource[arrayOffset + i] != arrayPattern[i])
					return false;

			return true;
		}

		public static List<byte[]> SplitDataOnNalUnits(byte[] bytesToSplit, int offset, int count,
			byte[] splitterBytes)
		{
			var res = new List<byte[]>();

			if ((bytesToSplit == null) || (splitterBytes == null) || (count < 1) || (splitterBytes.Length < 1))
				return res;

			var start = FindArray(bytesToSplit, splitterBytes, offset, count);
			var end = offset + count;

			while (start >= 0)
			{
				if (start + splitterBytes.Length <= end)
				{
					var indexOfNextNalUnit = FindArray(bytesToSplit, splitterBytes, start + splitterBytes.Length,
						end - start - splitterBytes.Length);
					// Any match here lies past start, so it is above zero; with no further
					// separator the unit runs to the range end. Example: a two-byte separator at 0
					// and 5 in ten bytes gives units covering bytes 0–4 and 5–9.
					var lengthNalUnit = indexOfNextNalUnit > 0 ? indexOfNextNalUnit - start : end - start;

					var buffer = new byte[lengthNalUnit];
					Buffer.BlockCopy(bytesToSplit, start, buffer, 0, buffer.Length);
					res.Add(buffer);
					start = indexOfNextNalUnit;
				}
				else
				{
					break;
				}
			}

			return res;
		}

		public static void SplitData(Action<byte[], int, int> patternFoundDelegate, byte[] buffer, byte[] pattern,
			int offset = 0,
			int count = 0)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			if (pattern == null)
				throw new ArgumentNullException("pattern");
			if (offset < 0 || offset >= buffer.Length)
				throw new ArgumentOutOfRangeException("offset");
			// A count of 0 means everything from offset to the end of the buffer.
			if (count == 0)
				count = buffer.Length - offset;
			if (count < 0 || (count + offset) > buffer.Length)
				throw new ArgumentOutOfRangeException("count");

			int nextIndex;
			var index = FindArray(buffer, pattern, offset, count);

			while (index != -1)
			{
				nextIndex = FindArray(buffer, pattern, index + pattern.Length, offset + count - index - pattern.Length);
				if (nextIndex > 0)
					patternFoundDelegate(buffer, index, nextIndex - index);
				else
					patternFoundDelegate(buffer, index, offset + count - index);

				index = nextIndex;
			}
		}

		public static void SplitDataOnNalUnits(Action<byte[], int, int> patternFoundDelegate, ByteDataChunk data)
		{
			SplitData(patternFoundDelegate, data.Buffer, _pattern, data.BeginOffset, data.Length);
		}

		public static ByteDataChunk ConcatByteDataChunks(this ByteDataChunk left, ByteDataChunk right)
		{
			// The result gets its own new array, so it shares no buffer with either input.
			var nu = new ByteDataChunk(new byte[left.Length + right.Length]);
			Buffer.BlockCopy(left.Buffer, left.BeginOffset, nu.Buffer, nu.BeginOffset, left.Length);
			Buffer.BlockCopy(right.Buffer, right.BeginOffset, nu.Buffer, left.Length, right.Length);
			return nu;
		}
	}
}
