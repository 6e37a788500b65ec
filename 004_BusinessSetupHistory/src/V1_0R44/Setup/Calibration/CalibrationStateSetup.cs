/*
 * Groups the calibration state of one setup: five per-part states, the distance gain sizing group
 * and a DAC flag. Each part field starts as a new instance. Equality compares every field by value
 * through the parts' own Equals overrides. The hash code uses only the flag, so objects that
 * compare equal always hash alike.
 */
namespace BusinessSetupHistory.V1_0R44.Setup.Calibration
{
    public class CalibrationStateSetup : System.IEquatable<CalibrationStateSetup>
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
            if (other == null) { return false; }
            if (this == other) { return true; }

            // Static object.Equals counts two null fields as equal and otherwise calls the field's
            // own Equals override, so a field set to null does not throw here.
            return Equals(VelocityCalibration, other.VelocityCalibration) &&
                Equals(WedgeDelayCalibration, other.WedgeDelayCalibration) &&
                Equals(SensitivityCalibration, other.SensitivityCalibration) &&
                Equals(TimeCorrectedGainCalibration, other.TimeCorrectedGainCalibration) &&
                Equals(TofdWedgeDelayCalibration, other.TofdWedgeDelayCalibration) &&
                Equals(DistanceGainSizingSetup, other.DistanceGainSizingSetup) &&
                IsDacCalibrated == other.IsDacCalibrated;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (this == obj) { return true; }
            // The runtime types must match exactly, so a subclass instance never equals a plain
            // instance.
            if (obj.GetType() != GetType()) { return false; }

            return Equals((CalibrationStateSetup)obj);
        }

        public override int GetHashCode()
        {
            return IsDacCalibrated.GetHashCode();
        }
    }
}
