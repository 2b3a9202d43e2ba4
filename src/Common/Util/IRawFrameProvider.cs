/*
 * Source of raw frames: fetch one with an optional timeout or a copy, plus timing statistics.
 */
using System;
using Common.Helpers;


namespace Common.Util
{
    public interface IRawFrameProvider
    {
        RawFrame GetRawFrame(int timeOutMs = 0);
        RawFrame GetRawFrameCopy();
        DateTime GetLastFrameTimestamp();
        bool TryGetAvgFrameInterval(out double avgFrameInterval);

        string GetFrameStatictic();
    }
}
