using System;

namespace BusinessSetupHistory.V1_0R46.Setup.Calibration
{
    /// <summary>
    /// Represents the calibration state of the channel.
    /// </summary>
    public class CalibrationStateSetup : IEquatable<CalibrationStateSetup>
    {
        /// <summary>
        /// Describes if the channel is calibrated for velocity.
        /// </summary>
        public VelocityCalibrationSetup VelocityCalibration = new VelocityCalibrationSetup();

        /// <summary>
        /// Describes if the channel is calibrated for wedge delay.
        /// </summary>
        public WedgeDelayCalibrationSetup WedgeDelayCalibration = new WedgeDelayCalibrationSetup();

        /// <summary>
        /// Describes if the channel is calibrated for sensitivity.
        /// </summary>
        public SensitivityCalibrationSetup SensitivityCalibration = new SensitivityCalibrationSetup();

        /// <summary>
        /// Describes if the channel is time corrected gain calibrated (MSA Range and Reference Value).
        /// </summary>
        public TimeCorrectedGainCalibrationSetup TimeCorrectedGainCalibration = new TimeCorrectedGainCalibrationSetup();

        /// <summary>
        /// Describes if the channel is ToFD wedge delay calibrated.
        /// </summary>
        public TofdWedgeDelayCalibrationSetup TofdWedgeDelayCalibration = new TofdWedgeDelayCalibrationSetup();

        /// <summary>
        /// Describes if the channel is distance gain sizing calibrated.
        /// </summary>
        public DistanceGainSizingGroupSetup DistanceGainSizingSetup = new DistanceGainSizingGroupSetup();

        /// <summary>
        /// Indicates if the channel is amplitude calibrated using the Reference Beam.
        /// </summary>
        public bool IsDacCalibrated;

        /// <summary>
        /// Two states are equal only when all six calibration parts and the DAC flag match.
        /// </summary>
        public bool Equals(CalibrationStateSetup other)
        {
            if (other == null)
            {
                return (false);
            }

            if (ReferenceEquals(this, other))
            {
                return (true);
            }

            // The part fields start as new instances but are public and can be set to null. Static
            // object.Equals tolerates that: two nulls match and a single null does not.
            return (
                Equals(VelocityCalibration, other.VelocityCalibration) &&
                Equals(WedgeDelayCalibration, other.WedgeDelayCalibration) &&
                Equals(SensitivityCalibration, other.SensitivityCalibration) &&
                Equals(TimeCorrectedGainCalibration, other.TimeCorrectedGainCalibration) &&
                Equals(TofdWedgeDelayCalibration, other.TofdWedgeDelayCalibration) &&
                Equals(DistanceGainSizingSetup, other.DistanceGainSizingSetup) &&
                IsDacCalibrated.Equals(other.IsDacCalibrated)
                );
        }

        public override bool Equals(object obj)
        {
            // The cast turns an object of another type into null, which the typed overload
            // rejects.
            return (Equals(obj as CalibrationStateSetup));
        }

        public override int GetHashCode()
        {
            // A constant hash always agrees with Equals, at the cost of putting every instance in
            // one hash bucket.
            return (0);
        }
    }
}
