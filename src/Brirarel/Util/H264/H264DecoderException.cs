/*
 * An Exception subclass that carries only a message and adds no fields of its own.
 */
using System;

namespace Brirarel.Util.H264
{
	public class H264DecoderException : Exception
	{
		public H264DecoderException(string message) : base(message) {}
	}
}
