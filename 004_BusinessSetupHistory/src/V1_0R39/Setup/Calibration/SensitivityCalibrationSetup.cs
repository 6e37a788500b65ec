/*
 * Holds a single IsCalibrated flag, and two instances are equal when their flags match.
 */
using System;

namespace BusinessSetupHistory.V1_0R39.Setup.Calibration
{
    public class SensitivityCalibrationSetup : IEquatable<SensitivityCalibrationSetup>
    {
        public bool IsCalibrated;

        public bool Equals(SensitivityCalibrationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A false flag on both sides counts as equal, so two freshly created instances compare
            // equal.
            return IsCalibrated == other.IsCalibrated;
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

            // Requires the exact runtime type, so a subclass instance never equals this one, even
            // when its flag matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((SensitivityCalibrationSetup)obj);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
