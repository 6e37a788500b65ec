namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Position data recording setting provided to specify the UT data collection speed recording.
    /// </summary>
    public enum AcquisitionRateType
    {
        /// <summary>
        /// The recording speed is set to match the maximum collection rate supported by the UT hardware.
        /// </summary>
        Maximum = 1,

        /// <summary>
        /// The recording speed can be modified by the user in Opec software.
        /// </summary>
        Custom = 0,

        /// <summary>
        /// The recording speed is default one and cannot be modified. UT Parameters view displays "NA" for the acquisition rate.
        /// </summary>
        Default = 2
    }
}
