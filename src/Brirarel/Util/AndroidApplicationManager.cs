/*
 * Static, process-wide state for the Android client: the screen orientation AddViewActivity
 * applies on resume, the ConfigurationStorage used to persist view changes, cached frames
 * including a Guid-keyed map, and several flags.
 */
using System.Collections.Generic;
using Android.Content.PM;
using Common.Helpers;

namespace Brirarel.Util
{
    internal static class AndroidApplicationManager
    {
        #region Fields

        public static ScreenOrientation Orientation = ScreenOrientation.Sensor;

        public static string ChangingToLanguage = string.Empty;

        public static AndroidOSHelper AndroidOsHelper = new AndroidOSHelper();
        public static bool FullScreen = false;

        /// <summary>
        /// Объект для работы с конфигурацией
        /// </summary>
        public static ConfigurationStorage ConfigStorage = new ConfigurationStorage();

        public static RawFrame LastFrame = null;

        public static RawFrame LastArchiveFrame = null;
        public static Dictionary<System.Guid, RawFrame> LastFrames = new Dictionary<System.Guid, RawFrame>();

        public static bool AddServer = false;

        /// <summary>
        /// Переключатель режима отладки в эксперементальной группе настроек
        /// </summary>
        public static bool Debug = false;

        public static bool ResetPref = false;

        /// <summary>
        /// Reads ResetPref and clears it, so a set flag is reported as true once and as false on
        /// later calls until it is set again.
        /// </summary>
        public static bool IsPrefReset()
        {
            var temp = ResetPref;
            ResetPref = false;
            return temp;
        }

        #endregion // Fields
    }
}
