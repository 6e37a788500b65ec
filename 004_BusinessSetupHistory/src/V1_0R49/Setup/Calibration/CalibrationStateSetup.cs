/*
 * Holds a setup's calibration state as six nested calibration records plus a DAC flag, and defines
 * value equality over them. Each nested record starts as a fresh instance, and Equals compares
 * them pair by pair and then the flag.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Calibration
{
    using System;

    public class CalibrationStateSetup : IEquatable<CalibrationStateSetup>
    {
        public VelocityCalibrationSetup VelocityCalibration = new VelocityCalibrationSetup();
        public WedgeDelayCalibrationSetup WedgeDelayCalibration = new WedgeDelayCalibrationSetup();
        public SensitivityCalibrationSetup SensitivityCalibration = new SensitivityCalibrationSetup();
        public TimeCorrectedGainCalibrationSetup TimeCorrectedGainCalibration = new TimeCorrectedGainCalibrationSetup();
        public TofdWedgeDelayCalibrationSetup TofdWedgeDelayCalibration = new TofdWedgeDelayCalibrationSetup();
        public DistanceGainSizingGroupSetup DistanceGainSizingSetup = new DistanceGainSizingGroupSetup();
        public bool IsDacCalibrated;

        public bool Equals(CalibrationStateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two-argument Equals here is the static object.Equals: two nulls give true, one null
            // gives false, and otherwise the field's own Equals override decides. The chain stops
            // at the first mismatch.
            return Equals(this.VelocityCalibration, other.VelocityCalibration) &&
                   Equals(this.WedgeDelayCalibration, other.WedgeDelayCalibration) &&
                   Equals(this.SensitivityCalibration, other.SensitivityCalibration) &&
                   Equals(this.TimeCorrectedGainCalibration, other.TimeCorrectedGainCalibration) &&
                   Equals(this.TofdWedgeDelayCalibration, other.TofdWedgeDelayCalibration) &&
                   Equals(this.DistanceGainSizingSetup, other.DistanceGainSizingSetup) &&
                   this.IsDacCalibrated == other.IsDacCalibrated;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as CalibrationStateSetup);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0, so instances that are equal under Equals always share a
            // hash code.
            return 0;
        }
    }
}
