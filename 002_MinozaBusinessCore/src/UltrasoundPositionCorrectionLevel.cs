namespace Minoza.BusinessCore
{
    /// <summary>
    /// Ultrasound Conventional Measurement Type
    /// </summary>
    public enum UltrasoundPositionCorrectionLevel
    {
        /// <summary>
        /// The ultrasound trough thickness corrected by refractive angle
        /// </summary>
        SoundPath = 0,

        /// <summary>
        /// The ultrasound trough thickness
        /// </summary>
        AngleCorrected = 1,

        /// <summary>
        /// The ultrasound surface positions
        /// </summary>
        VolumeCorrected = 2
    }
}
