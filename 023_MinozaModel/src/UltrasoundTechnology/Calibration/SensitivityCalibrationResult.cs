namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Mutable struct. An unset value reads as Valid with a null LastError, because Valid is the
    /// zero enum value.
    /// </summary>
    public struct SensitivityCalibrationResult
    {
        /// <summary>
        /// The result type
        /// </summary>
        public ResultType Type { get; set; }
        public System.Exception LastError { get; set; }

        /// <summary>
        /// Values are numbered in declaration order, so inserting a member shifts every later
        /// number.
        /// </summary>
        public enum ResultType
        {
            /// <summary>
            /// The result was successfully retrieved, everything is Ok
            /// </summary>
            Valid,
            /// <summary>
            /// Either GateIndex is lesser than 0 or greater than GatesCount, Envelope is null or SignalIndex is greater than enevelope count
            /// </summary>
            InvalidEnvelope,
            /// <summary>
            /// The calculated gain has a value less than MinimumSignalHeight or greater than MaximumSignalHeight (zero or 100% of band). This is an algorithm issue.
            /// </summary>
            InvalidComputedGain,
            /// <summary>
            /// The calculated interpolation has a value less than builtInReferenceGainMinimum or greater than builtInReferenceGainMaximum (accelerator range). This is an algorithm issue.
            /// </summary>
            InvalidComputedInterpolation,
            /// <summary>
            /// The signal was not calibrated after the sensitivity calibration call. 
            /// </summary>
            NotAvailable,
            Invalid
        }
    }
}
