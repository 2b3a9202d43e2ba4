namespace Common.Helpers
{
    /// <summary>
    /// Режим отображения данных
    /// </summary>
    public enum VideoMode
    {
        /// <summary>
        /// Режим отображения мультиокна в РВ
        /// </summary>
        MultiPictureRT,

        /// <summary>
        /// Режим отображения одного окна во весь экран в РВ
        /// </summary>
        FullScreenRT,

        /// <summary>
        /// Режим просомтра архива
        /// </summary>
        Archive,

        /// <summary>
        /// Режим камера с ПТЗ
        /// </summary>
        Ptz,
        
        /// <summary>
        /// Live view of a single camera as a miniature.
        /// </summary>
        RealTimeMiniature
    }
}
