/*
 * Pairs a stream Uri with an active flag that threads read without locking.
 */
using System;

namespace Common.Helpers
{
	public class StreamActiveStatus
	{
		public volatile bool StreamActive;
		public Uri Uri;
	}
}
