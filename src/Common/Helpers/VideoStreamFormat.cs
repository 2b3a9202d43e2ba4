namespace Common.Helpers
{
    /// <summary>
    /// Представляет типы видеопотока.
    /// </summary>
    public enum VideoStreamFormat
    {
        /// <summary>
        /// Zero means no format chosen.
        /// </summary>
        NotSelected = 0,
        MJPEG,
        MPEG4_Part2,
        H264
    }
}
