using System;

namespace Common.Statistics
{
	/// <summary>Анализирует интервалы между отметками Environment.TickCount (мс). Пример: когда приходил следующий кадр</summary>
	public class TickCountFlowStatistics : BaseFlowStatistics<int>
	{
		private readonly double _portionAnalyseWindowMs;
		private int? _lastValueTicks;

		public TickCountFlowStatistics (double analyseWindowMs = 5000, int analysePortions = 5)
			: base (analysePortions)
		{
			lock (ObjLocker) {
				_portionAnalyseWindowMs = Math.Max (analyseWindowMs / analysePortions, 1);
			}
		}

		protected override double ? GetValue (int rawValue)
		{
			double? res = null;
			// Subtraction in int keeps the interval right across the TickCount wrap-around.
			if (_lastValueTicks != null && rawValue - _lastValueTicks.Value >= 0) {
				res = rawValue - _lastValueTicks.Value;
			}
			_lastValueTicks = rawValue;
			return res;
		}

		protected override bool IsPortionFull (int rawValue)
		{
			return rawValue - PortionFirstItemRawValue >= _portionAnalyseWindowMs;
		}

		protected override void BaseClear ()
		{
			_lastValueTicks = null;
		}
	}
}
