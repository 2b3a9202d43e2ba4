/*
 * Watches decoding throughput. A call whose average rendering interval is over three times the
 * average receiving interval starts a timer. An over-threshold call ten or more seconds later
 * fires NotEnoughReources once and clears the timer. Calls under the threshold leave the timer
 * running.
 */
using System;

namespace Brirarel.Util.H264
{
	public class DecoderPerfomanceCalculator
	{
		public Action NotEnoughReources;

		private DateTime _indicationTime;

		public DecoderPerfomanceCalculator()
		{
			_indicationTime = DateTime.MinValue;
		}
		public void UpdateStatistics(double avgFrameReceivingInterval, double avgFramesRenderingInterval)
		{
			if (IsNotEnoughResources(avgFrameReceivingInterval, avgFramesRenderingInterval))
			{
				if (_indicationTime == DateTime.MinValue)
					_indicationTime = DateTime.UtcNow;
				else
				{
					if ((DateTime.UtcNow - _indicationTime).TotalSeconds >= 10.0d)
						RaiseNotEnoughResourcesEvent();
				}
			}
		}

		private bool IsNotEnoughResources(double avgFrameReceiveInterval, double avgFramesRenderingInterval)
		{
			return (avgFramesRenderingInterval/avgFrameReceiveInterval) > 3.0d;
		}

		private void RaiseNotEnoughResourcesEvent()
		{
			var handler = NotEnoughReources;
			if (handler != null)
				handler();

			_indicationTime = DateTime.MinValue;
		}
	}
}
