namespace BusinessSetupHistory.V1_0R48.Setup.Calibration
{
    using System;

    /// <summary>
    /// Setup for calibration state
    /// </summary>
    public class CalibrationStateSetup : IEquatable<CalibrationStateSetup>
    {
        /// <summary>
        /// Setup for ultrasonic velocity calibration
        /// </summary>
        public VelocityCalibrationSetup VelocityCalibration = new VelocityCalibrationSetup();

        /// <summary>
        /// Setup for wedge delay calibration
        /// </summary>
        public WedgeDelayCalibrationSetup WedgeDelayCalibration = new WedgeDelayCalibrationSetup();

        /// <summary>
        /// Setup for sensitivity calibration
        /// </summary>
        public SensitivityCalibrationSetup SensitivityCalibration = new SensitivityCalibrationSetup();

        /// <summary>
        /// Setup for time corrected gain (TCG) calibration
        /// </summary>
        public TimeCorrectedGainCalibrationSetup TimeCorrectedGainCalibration = new TimeCorrectedGainCalibrationSetup();

        /// <summary>
        /// Setup for TOFD wedge delay calibration
        /// </summary>
        public TofdWedgeDelayCalibrationSetup TofdWedgeDelayCalibration = new TofdWedgeDelayCalibrationSetup();

        /// <summary>
        /// Setup for distance-gain sizing (DGS) calibration
        /// </summary>
        public DistanceGainSizingGroupSetup DistanceGainSizingSetup = new DistanceGainSizingGroupSetup();

        /// <summary>
        /// Flag indicating if the Phased Array Dac curve is Calibrated
        /// </summary>
        public bool IsDacCalibrated;

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(CalibrationStateSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The six calibration setups are created non-null, but the fields are public and may
            // be replaced. object.Equals treats two nulls as equal and one null as different.
            // IsDacCalibrated is compared last and exactly.
            return Equals(VelocityCalibration, other.VelocityCalibration) &&
                   Equals(WedgeDelayCalibration, other.WedgeDelayCalibration) &&
                   Equals(SensitivityCalibration, other.SensitivityCalibration) &&
                   Equals(TimeCorrectedGainCalibration, other.TimeCorrectedGainCalibration) &&
                   Equals(TofdWedgeDelayCalibration, other.TofdWedgeDelayCalibration) &&
                   Equals(DistanceGainSizingSetup, other.DistanceGainSizingSetup) &&
                   IsDacCalibrated.Equals(other.IsDacCalibrated);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as CalibrationStateSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // A constant keeps hashing consistent with Equals whatever the nested calibration
            // types compare; all instances share one bucket.
            return 0;
        }
    }
}
