/*
 * Groups the five calibration states of a context group and compares them as one unit. Each part
 * goes through the static object.Equals, so a part that is null on both sides matches, a part null
 * on only one side does not, and a non-null part uses its own Equals override.
 */
using System;

namespace BusinessSetupHistory.V1_0R20.Setup.Calibration
{
    public class CalibrationStateSetup : IEquatable<CalibrationStateSetup>
    {
        public VelocityCalibrationSetup VelocityCalibration = new VelocityCalibrationSetup();

        public WedgeDelayCalibrationSetup WedgeDelayCalibration = new WedgeDelayCalibrationSetup();

        public SensitivityCalibrationSetup SensitivityCalibration = new SensitivityCalibrationSetup();

        public TimeCorrectedGainCalibrationSetup TimeCorrectedGainCalibration = new TimeCorrectedGainCalibrationSetup();

        public TofdWedgeDelayCalibrationSetup TofdWedgeDelayCalibration = new TofdWedgeDelayCalibrationSetup();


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

            return Equals(VelocityCalibration, other.VelocityCalibration)
                   && Equals(WedgeDelayCalibration, other.WedgeDelayCalibration)
                   && Equals(SensitivityCalibration, other.SensitivityCalibration)
                   && Equals(TimeCorrectedGainCalibration, other.TimeCorrectedGainCalibration)
                   && Equals(TofdWedgeDelayCalibration, other.TofdWedgeDelayCalibration);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Only the exact runtime type passes, so derived instances never compare equal through
            // this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CalibrationStateSetup)obj);
        }

        /// <summary>
        /// A constant hash always agrees with Equals but puts every instance in the same hash
        /// bucket.
        /// </summary>
        public override int GetHashCode() => 0;
    }
}
