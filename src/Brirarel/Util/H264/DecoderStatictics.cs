using System;
using Common.Statistics;

namespace Brirarel.Util.H264
{
  /// <summary>
  /// Collects the arrival and display times of H264 frames. Figures older than 5000 ms are treated
  /// as stale and not reported.
  /// </summary>
  internal class DecoderStatictics
  {
    // Статистика получения кадров - Н264
    private readonly DateTimeFlowStatistics _inputFrameStatistics = new DateTimeFlowStatistics(5000, 5);
    // Статистика вывода кадров на экран - Н264
    private readonly DateTimeFlowStatistics _outputFrameStatictics = new DateTimeFlowStatistics(5000, 5);

    public void AddInputStatictics()
    {
      _inputFrameStatistics.Add(DateTime.UtcNow);
    }

    public void AddOutputStatictics()
    {
      _outputFrameStatictics.Add(DateTime.UtcNow);
    }

    public void ResetStatistics()
    {
      _inputFrameStatistics.Clear();
      _outputFrameStatictics.Clear();
    }

    /// <summary>
    /// Получить средний интервал вывода кадров
    /// </summary>
    /// <param name="avgFramesRenderingInterval">Средний интервал вывода кадров</param>
    /// <returns></returns>
    public bool TryGetAvgFramesRenderingInterval(out double avgFramesRenderingInterval)
    {
      avgFramesRenderingInterval = _outputFrameStatictics.Avg;
      return _outputFrameStatictics.IsStatisticsActual(5000);
    }

    /// <summary>
    /// Each result begins with a newline so the strings can be appended one after another. When the
    /// statistics are stale, the result is an empty string.
    /// </summary>
    public string GetInputStatistics()
    {
      var str = string.Empty;
      // Если статистика входящих кадров еще свежая - выведем ее
      if (_inputFrameStatistics.IsStatisticsActual(5000))
        str += string.Format("{0}Input stat: {1:00} /{2:000}" +
                              " /{3:000}", Environment.NewLine,
                             _inputFrameStatistics.Min, _inputFrameStatistics.Avg, _inputFrameStatistics.Max);
      return str;
    }

    public string GetOutputStatistics()
    {
      // Если статистика выводимых кадров еще свежая - выведем ее
      if (_outputFrameStatictics.IsStatisticsActual(5000))
        return string.Format("{0}Output stat: {1:00} /{2:000}" +
                              " /{3:000}", Environment.NewLine,
                             _outputFrameStatictics.Min, _outputFrameStatictics.Avg, _outputFrameStatictics.Max);
      return string.Empty;
    }
  }
}
