/*
 * Measures the milliseconds between successive timestamps, closing a portion by elapsed time
 * rather than by count.
 */
using System;

namespace Common.Statistics
{
	/// <summary>Анализирует сделанные измерения на предмет времени. Пример: когда приходила следующая команда на процессинг</summary>
	public class DateTimeFlowStatistics : BaseFlowStatistics<DateTime>
	{
		private readonly double _portionAnalyseWindowMs;
		private DateTime _lastValueTicks;

		public DateTimeFlowStatistics (double analyseWindowMs = 5000, int analysePortions = 5)
			: base (analysePortions)
		{
			lock (ObjLocker) {
				// Each portion spans the window divided by the portion count, for example 5000 / 5
				// = 1000 ms, with a minimum of 1 ms.
				_portionAnalyseWindowMs = analyseWindowMs / analysePortions;
				if (_portionAnalyseWindowMs < 1) {
					_portionAnalyseWindowMs = 1;
				}
			}
		}

		protected override double ? GetValue (DateTime rawValue)
		{
			double? res = null;
			// The first timestamp, including the first after Clear, only sets the reference point.
			if (_lastValueTicks != default (DateTime)) {
				res = (rawValue - _lastValueTicks).TotalMilliseconds;
			}
			if (res != null && res.Value < 0) {
				res = null;
			}
			// The reference moves even when a negative interval is dropped.
			_lastValueTicks = rawValue;
			return res;
		}

		protected override bool IsPortionFull (DateTime rawValue)
		{
			return (rawValue - PortionFirstItemRawValue).TotalMilliseconds >= _portionAnalyseWindowMs;
		}

		protected override void BaseClear ()
		{
			_lastValueTicks = default (DateTime);
		}
	}
}
