// Stand-in of Java.Nio.Buffer and ByteBuffer (part of the Android stand-in, see README.md): a byte
// array with position, limit and capacity, as the MediaCodec input buffers are used.
using System;

namespace Java.Nio
{
	public abstract partial class Buffer : Java.Lang.Object
	{
		protected int _position, _limit, _capacity;

		public int Capacity() { return _capacity; }
		public int Remaining() { return _limit - _position; }

		public Buffer Clear() { _position = 0; _limit = _capacity; return this; }
	}

	public partial class ByteBuffer : Buffer
	{
		readonly byte[] _array;
		readonly int _offset;

		ByteBuffer(byte[] array, int offset, int capacity)
		{
			_array = array;
			_offset = offset;
			_capacity = _limit = capacity;
		}

		public static ByteBuffer Allocate(int capacity) { return new ByteBuffer(new byte[capacity], 0, capacity); }
		public static ByteBuffer Wrap(byte[] array) { return new ByteBuffer(array, 0, array.Length); }

		public ByteBuffer Put(byte[] src, int off, int len)
		{
			if (len > Remaining()) throw new BufferOverflowException();
			System.Array.Copy(src, off, _array, _offset + _position, len);
			_position += len;
			return this;
		}

		/// <summary>Bytes [start, start + count) of the buffer's content, whatever the position.</summary>
		internal byte[] Slice(int start, int count)
		{
			var r = new byte[count];
			System.Array.Copy(_array, _offset + start, r, 0, count);
			return r;
		}
	}

	public partial class BufferOverflowException : Exception { }
}
