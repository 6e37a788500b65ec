namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// An enumeration which describes FMC calibration mode.
    /// </summary>
    public enum FmcMode
    {
        /// <summary>
        /// Calibration in Real Value mode.
        /// </summary>
        FMC_Mode_Real,

        /// <summary>
        /// Calibration in Real and Imaginary value mode..
        /// </summary>
        FMC_Mode_Real_Img,

        /// <summary>
        /// Calibration in Real, Imaginary and Phase mode.
        /// </summary>
        FMC_Mode_Real_Img_Phase,

        /// <summary>
        /// Calibration in Real value mode and Phase modes.
        /// </summary>
        FMC_Mode_Real_Phase,

        /// <summary>
        /// Calibration in Phase mode.
        /// </summary>
        FMC_Mode_Phase
    }
}
