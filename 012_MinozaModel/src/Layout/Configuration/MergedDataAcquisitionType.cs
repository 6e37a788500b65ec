namespace Minoza.Model.Layout.Configuration
{
    /// <summary>
    /// The acquisitions a calibration merges its data from, named by their use; a pipeline is
    /// keyed by its update frequency.
    /// </summary>
    internal static class MergedDataAcquisitionType
    {
        /// <summary>
        /// The calibration readings of the ultrasound setup, at the readings rate.
        /// </summary>
        public const uint InspectionCalibration_UTSetup = PipelineFrequency.Readings;

        /// <summary>
        /// The calibration envelope of the ultrasound setup, at the calibration envelope rate.
        /// </summary>
        public const uint InspectionCalibration_UTSetup_XScan = PipelineFrequency.CalibrationEnvelope;

        /// <summary>
        /// The A-scan of the ultrasound setup, at the A-scan rate.
        /// </summary>
        public const uint UTSetup = PipelineFrequency.AScan;
    }
}
