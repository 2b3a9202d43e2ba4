/*
 * Snaps a requested resolution, in place, to the closest of the high, middle and low resolutions
 * of the connected server.
 */
using System;
using ApplicationManager = Manager.ApplicationManager;

namespace Common.Util
{
    internal class NearestResolution
    {
        public static void GetNearestResolution(ref int resolutionX, ref int resolutionY)
        {
            try
            {
                // With no connected server the early return leaves both values unchanged.
                var server = ApplicationManager.GetConnectedServer();
                if (server == null)
                    return;

                // Each distance is the squared Euclidean distance, with products in long so large
                // dimensions cannot overflow int. For 1000x700 against high 1920x1080, mid
                // 1280x720 and low 640x480, the distances are 990800, 78800 and 178000, so mid
                // wins.
                long highRange = (long)(server.HighResolution.Width - resolutionX) * (server.HighResolution.Width - resolutionX) +
                                 (long)(server.HighResolution.Height - resolutionY) * (server.HighResolution.Height - resolutionY);
                long midRange = (long)(server.MiddleResolution.Width - resolutionX) * (server.MiddleResolution.Width - resolutionX) +
                                (long)(server.MiddleResolution.Height - resolutionY) * (server.MiddleResolution.Height - resolutionY);
                long lowRange = (long)(server.LowResolution.Width - resolutionX) * (server.LowResolution.Width - resolutionX) +
                                (long)(server.LowResolution.Height - resolutionY) * (server.LowResolution.Height - resolutionY);
                // On a tie, high is chosen over middle and middle over low.
                if (highRange <= midRange && highRange <= lowRange)
                {
                    resolutionX = server.HighResolution.Width;
                    resolutionY = server.HighResolution.Height;
                }
                else if (midRange <= highRange && midRange <= lowRange)
                {
                    resolutionX = server.MiddleResolution.Width;
                    resolutionY = server.MiddleResolution.Height;
                }
                else
                {
                    resolutionX = server.LowResolution.Width;
                    resolutionY = server.LowResolution.Height;
                }
            }
            catch (Exception e)
            {
                // A failure is logged under a fixed type id, and the values are left as they were
                // before any assignment.
                ApplicationManager.Log.LogError(e, "994bbc2e-6091-4440-8e1f-958af555a424", " GetNearestResolution");
            }
        }
    }
}
