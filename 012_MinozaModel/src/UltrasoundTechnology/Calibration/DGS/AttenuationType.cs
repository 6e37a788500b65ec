namespace Minoza.Model.UltrasoundTechnology.Calibration.DGS
{
    /// <summary>
    /// Defines an attenuation type for the calculating the scan gain for the corresponding DAC mode.
    /// </summary>
    public enum AttenuationType
    {
        /// <summary>
        /// Attenuation is calculated by the elapsed time
        /// </summary>
        Auto = 0,

        /// <summary>
        /// Attenuation is set by a user
        /// </summary>
        UserDefined
    }
}
