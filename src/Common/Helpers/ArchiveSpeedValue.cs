/*
 * Eight archive playback speed steps, from Speed01 up to Speed20.
 */
namespace Common.Helpers
{
    public enum ArchiveSpeedValue
    {
        Speed01,

        Speed02,

        Speed05,

        Speed1,

        Speed2,

        Speed5,

        Speed10,

        Speed20
    }
}
