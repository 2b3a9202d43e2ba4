/*
 * Keeps running Min, Max, Avg and Last over a stream of raw values that is split into portions.
 * Add converts each raw value through GetValue, folds it into the open portion's min, max and sum,
 * then asks IsPortionFull whether to close the portion. A closed portion's min, max and average go
 * into three queues that move in step, and the results are drawn from those queues. Subclasses
 * supply the conversion, the portion boundary and extra reset work in BaseClear, and all of these
 * run inside the ObjLocker lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Statistics
{
	/// <summary>Разбивает значения на порции и вычисляет Min,Max,Avg для каждой такой порции. Результирующие Min,Max,Avg вычисляются по данным из порций.</summary>
	public abstract class BaseFlowStatistics<T>
	{
		protected readonly object ObjLocker = new object ();

		/// <summary>
		/// Number of portions, counting the one just closed, that Min, Max and Avg cover.
		/// </summary>
		protected readonly int AnalysePortions;
		/// <summary>
		/// Count of accepted values in the open portion; zero means the next value starts a new
		/// portion.
		/// </summary>
		protected int PortionIndexOfItems;
		protected T PortionFirstItemRawValue;
		private readonly Queue<double> _portionsMaxValuesQueue = new Queue<double> (5);
		private readonly Queue<double> _portionsMinValuesQueue = new Queue<double> (5);
		private readonly Queue<double> _portionsAvgValuesQueue = new Queue<double> (5);
		private double _portionMaxValue;
		private double _portionMinValue;
		private double _portionAvgValue;
		private int _lastAddTicks;
		private double _min;
		private double _max;
		private double _avg;
		private double _last;

		protected BaseFlowStatistics (int analysePortions = 5)
		{
			lock (ObjLocker) {
				AnalysePortions = analysePortions;
			}
		}

		/// <summary>Добавление необработанного, важенного значения</summary>
		public void Add (T rawValue)
		{
			lock (ObjLocker) {
				var addValue = GetValue (rawValue);
				// A null from GetValue drops the raw value, leaving the statistics, Last and the
				// timestamp unchanged.
				if (addValue == null) {
					return;
				}
				var value = addValue.Value;
				// This holds a sum while the portion is open and becomes the portion average only
				// when it closes.
				_portionAvgValue += value;
				_last = value;
				// The first value of a portion seeds min and max, so the zeros left after a close
				// are never compared.
				if (PortionIndexOfItems == 0) {
					_portionMinValue = value;
					_portionMaxValue = value;
					PortionFirstItemRawValue = rawValue;
				} else {
					if (_portionMinValue > value) {
						_portionMinValue = value;
					}
					if (_portionMaxValue < value) {
						_portionMaxValue = value;
					}
				}
				PortionIndexOfItems++;
				if (IsPortionFull (rawValue)) {
					_portionAvgValue /= PortionIndexOfItems;
					// Trims the queues so that, with the closing portion added, no more than
					// AnalysePortions portions are counted.
					while (_portionsAvgValuesQueue.Count >= AnalysePortions) {
						_portionsAvgValuesQueue.Dequeue ();
						_portionsMinValuesQueue.Dequeue ();
						_portionsMaxValuesQueue.Dequeue ();
					}
					// Avg is an unweighted mean of portion averages, whatever the portion sizes:
					// closed averages 2 and 4 plus a new 6 give (2+4+6)/3 = 4.
					var n = _portionsAvgValuesQueue.Count + 1;
					var sum = _portionAvgValue + _portionsAvgValuesQueue.Sum ();
					_avg = sum / n;
					// The new portion is taken in through Concat before it is enqueued, so it is
					// counted exactly once.
					_min = _portionsMinValuesQueue.Concat (new[] { _portionMinValue }).Min ();
					_max = _portionsMaxValuesQueue.Concat (new[] { _portionMaxValue }).Max ();
					_portionsAvgValuesQueue.Enqueue (_portionAvgValue);
					_portionsMinValuesQueue.Enqueue (_portionMinValue);
					_portionsMaxValuesQueue.Enqueue (_portionMaxValue);
					PortionIndexOfItems = 0;
					_portionAvgValue = 0;
					_portionMinValue = 0;
					_portionMaxValue = 0;
				} else {
					// While a portion is open, min and max are widened by its values so extremes
					// show at once (before the first portion closes they are its own); Avg updates
					// only when a portion closes.
					if (_max < _portionMaxValue || _portionsMaxValuesQueue.Count == 0) {
						_max = _portionMaxValue;
					}
					if (_min > _portionMinValue || _portionsMinValuesQueue.Count == 0) {
						_min = _portionMinValue;
					}
				}
				_lastAddTicks = Environment.TickCount;
			}
		}

		/// <summary>Очистка всей статистики. Используется для перезапуска процедуры расчёта статистики</summary>
		public void Clear ()
		{
			lock (ObjLocker) {
				_portionsAvgValuesQueue.Clear ();
				_portionsMinValuesQueue.Clear ();
				_portionsMaxValuesQueue.Clear ();
				PortionIndexOfItems = 0;
				PortionFirstItemRawValue = default (T);
				_portionAvgValue = 0;
				_portionMinValue = 0;
				_portionMaxValue = 0;
				_lastAddTicks = 0;
				_avg = 0;
				_max = 0;
				_min = 0;
				BaseClear ();
			}
		}

		/// <summary>Проверяет что данные в статистике актуальны - были добавления в течении ( actualPeriodMs )</summary>
		public bool IsStatisticsActual (int actualPeriodMs = 5000)
		{
			lock (ObjLocker) {
				// True only after at least one portion has closed and an accepted value arrived
				// within actualPeriodMs.
				return (Environment.TickCount - _lastAddTicks) < actualPeriodMs && _portionsAvgValuesQueue.Count > 0;
			}
		}

		protected abstract double? GetValue (T rawValue);

		protected abstract bool IsPortionFull (T rawValue);

		/// <summary>Минимум</summary>
		public double Min {
			get {
				lock (ObjLocker) {
					return _min;
				}
			}
		}

		/// <summary>Максимум</summary>
		public double Max {
			get {
				lock (ObjLocker) {
					return _max;
				}
			}
		}

		/// <summary>Среднее</summary>
		public double Avg {
			get {
				lock (ObjLocker) {
					return _avg;
				}
			}
		}

		/// <summary>Последнее значение</summary>
		public double Last {
			get {
				lock (ObjLocker) {
					return _last;
				}
			}
		}

		protected abstract void BaseClear ();
	}
}
