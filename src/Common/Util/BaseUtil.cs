/*
 * Reports whether more than msDuration milliseconds have passed since lastTicks, using
 * Environment.TickCount.
 */
using System;

namespace Common.Util
{
    public class BaseUtil
    {
        public static bool IsTimeOver(int lastTicks, double msDuration)
        {
            var delta = Environment.TickCount - lastTicks;
            // A negative delta also counts as over.
            return delta > msDuration || delta < 0;
        }
    }
}
