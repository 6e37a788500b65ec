namespace Minoza.Model.Layout.Configuration
{
    /// <summary>
    /// The pipelines the calibrations configure, named by their use; a pipeline is keyed by its
    /// update frequency.
    /// </summary>
    internal static class PipelineId
    {
        /// <summary>
        /// The gate I envelope of the C-scan, at the reference gate rate.
        /// </summary>
        public const uint GateIEnvelopeCscanView = PipelineFrequency.CalibrationReferenceGate;

        /// <summary>
        /// The gate envelope over all contexts, at the calibration envelope rate.
        /// </summary>
        public const uint MultiContextGateEnvelopeCscanView = PipelineFrequency.CalibrationEnvelope;

        /// <summary>
        /// The second pass over the A-scan data, at the A-scan rate.
        /// </summary>
        public const uint SecondPass = PipelineFrequency.AScan;
    }
}
