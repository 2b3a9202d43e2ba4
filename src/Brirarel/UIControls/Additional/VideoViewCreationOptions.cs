/*
 * Holds read-only settings for creating a video view, filled once by one of two constructors. Each
 * constructor sets a different subset of the fields; those it skips keep their defaults, false for
 * flags and StatusIconType.None for StatusIcon.
 */
using Common.Helpers;
using Brirarel.Util;

namespace Brirarel.UIControls.Additional
{
    public class VideoViewCreationOptions
    {
        public readonly RunOnUiThread RunOnMainThread;
        public readonly bool IsEmpty;
        public readonly bool NeedLogo;
        public readonly bool MiniGrid;
        public readonly bool ShowDebugInfo;
        public readonly bool UseMiniature;
        public readonly SaveProportionsMode ProportionsMode;
        public readonly bool PortraitOrientation;
        /// <summary>
        /// The initializer supplies the value for the first constructor, which does not assign this
        /// field.
        /// </summary>
        public readonly StatusIconType StatusIcon = StatusIconType.None;
       
        /// <summary>
        /// Leaves NeedLogo, MiniGrid and StatusIcon at their defaults.
        /// </summary>
        public VideoViewCreationOptions(bool isEmpty, RunOnUiThread runOnUiThread, SaveProportionsMode proportionsMode, bool showDebugInfo, bool portraitOrient, bool useMiniature)
        {
            IsEmpty = isEmpty;
            UseMiniature = useMiniature;
            RunOnMainThread = runOnUiThread;
            ShowDebugInfo = showDebugInfo;
            ProportionsMode = proportionsMode;
            PortraitOrientation = portraitOrient;
        }

        /// <summary>
        /// Leaves UseMiniature and PortraitOrientation at false.
        /// </summary>
        public VideoViewCreationOptions(bool isEmpty, VideoStreamFormat videoFormat, RunOnUiThread runOnUiThread, SaveProportionsMode proportionsMode, bool showDebugInfo,
            StatusIconType statusIcon, bool miniGrid, bool needLogo)
        {
            IsEmpty = isEmpty;
            NeedLogo = needLogo;
            MiniGrid = miniGrid;
            StatusIcon = statusIcon;
            RunOnMainThread = runOnUiThread;
            ShowDebugInfo = showDebugInfo;
            ProportionsMode = proportionsMode;
        }
    }
}
