/*
 * Translates an ArchiveSpeedValue into the playback rate it stands for, once as a float multiplier
 * and once as a text label, so both switches must list the same cases with matching values.
 */
namespace Common.Helpers
{
    public static class ArchiveHelper
    {
        /// <summary>
        /// Returns the multiplier, e.g. Speed05 gives 0.5f; any value not listed falls back to
        /// normal speed 1f.
        /// </summary>
        public static float SpeedValue(ArchiveSpeedValue spd)
        {
            switch (spd)
            {
                case ArchiveSpeedValue.Speed01:
                    return 0.1f;
                case ArchiveSpeedValue.Speed02:
                    return 0.2f;
                case ArchiveSpeedValue.Speed05:
                    return 0.5f;
                case ArchiveSpeedValue.Speed1:
                    return 1f;
                case ArchiveSpeedValue.Speed2:
                    return 2f;
                case ArchiveSpeedValue.Speed5:
                    return 5f;
                case ArchiveSpeedValue.Speed10:
                    return 10f;
                case ArchiveSpeedValue.Speed20:
                    return 20f;

                default:
                    return 1f;
            }
        }

        /// <summary>
        /// Returns the label as a fixed literal, so it does not depend on the current culture;
        /// Speed05 gives "0.5" and unlisted values give "1", matching SpeedValue.
        /// </summary>
        public static string Speed(ArchiveSpeedValue spd)
        {
            switch (spd)
            {
                case ArchiveSpeedValue.Speed01:
                    return "0.1";
                case ArchiveSpeedValue.Speed02:
                    return "0.2";
                case ArchiveSpeedValue.Speed05:
                    return "0.5";
                case ArchiveSpeedValue.Speed1:
                    return "1";
                case ArchiveSpeedValue.Speed2:
                    return "2";
                case ArchiveSpeedValue.Speed5:
                    return "5";
                case ArchiveSpeedValue.Speed10:
                    return "10";
                case ArchiveSpeedValue.Speed20:
                    return "20";

                default:
                    return "1";
            }
        }
    }
}
