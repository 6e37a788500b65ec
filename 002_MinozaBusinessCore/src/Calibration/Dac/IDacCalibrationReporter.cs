namespace Minoza.BusinessCore.Calibration.Dac
{
    /// <summary>
    /// Represents a calibration report for video amplitude adjustment (DAC).
    /// </summary>
    public interface IDacCalibrationReporter
    {
        /// <summary>
        /// Indicates if the distance attenuation correction using DAC is calibrated.
        /// </summary>
        /// <param name="calibrated">True if the distance attenuation correction is calibrated, false otherwise.</param>
        void SetDistanceAttenuationCorrectionCalibrated(bool calibrated);
    }
}
