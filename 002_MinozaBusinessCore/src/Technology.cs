namespace Minoza.BusinessCore
{
    /// <summary>
    /// Describes the ultrasound technologies.
    /// </summary>
    public enum Technology
    {
        /// <summary>
        /// Conventional ultrasound.
        /// </summary>
        ConventionalUltrasound = 0,

        /// <summary>
        /// Phased array ultrasound.
        /// </summary>
        PhasedArrayUltrasound = 1,

        /// <summary>
        /// Full matrix capture ultrasound.
        /// </summary>
        FullMatrixCaptureUltrasound = 2
    }
}
