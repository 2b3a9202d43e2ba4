namespace Common.Helpers
{
    /// <summary>
    /// Режимы поворота видеоизображения
    /// </summary>
    public enum RotationMode
    {
	    /// <summary>
	    /// Rotation applied to the video image.
	    /// </summary>
	    None,
        By90ClockwiseDegree,
		By90AntiClockwiseDegree,
		By180Degree


    }
}
