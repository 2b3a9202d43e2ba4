/*
 * Android 5.0 profile: Holo theme, H.264 codec and DecodeH264VideoMore2Mpx all enabled.
 */
using System;
using Common.Helpers;

namespace Brirarel.Util
{
    public class Lollipop : AndroidOSVersion
    {
        public Lollipop()
        {
            Version = new FirmwareVersion(5, 0, 0);
            SupportHoloTheme = true;
            SupportH264Codec = true;
            DecodeH264VideoMore2Mpx = true;
        }
    }
}
