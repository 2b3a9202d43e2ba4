/*
 * Passes double values through unchanged and closes a portion after a fixed number of values.
 */
namespace Common.Statistics
{
	/// <summary>Собирает только подегкой!!! Стат для значений</summary>
	public class DoubleFlowStatistics : BaseFlowStatistics<double>
	{
		private readonly int _portionMaxElementsCount;

		public DoubleFlowStatistics (int maxElementsCount, int analysePortions = 5)
			: base (analysePortions)
		{
			lock (ObjLocker) {
				// Integer division: 100 / 5 gives 20 values per portion, while 3 / 5 gives 0,
				// which is raised to 1.
				_portionMaxElementsCount = maxElementsCount / analysePortions;
				if (_portionMaxElementsCount < 1) {
					_portionMaxElementsCount = 1;
				}
			}
		}

		protected override double ? GetValue (double rawValue)
		{
			return rawValue;
		}

		protected override bool IsPortionFull (double rawValue)
		{
			return PortionIndexOfItems >= _portionMaxElementsCount;
		}

		protected override void BaseClear ()
		{
		}
	}
}
