using System;

namespace Minoza.BusinessCore.Setup.Calibration
{
    /// <summary>
    /// Distance gain sizing calibration of a context group: whether it was calibrated, the
    /// transfer correction (DeltaVt) applied to the group gain, the reference reflector (type and
    /// diameter) and the registration level, lengths in metres.
    /// </summary>
    public class DistanceGainSizingGroupSetup : IEquatable<DistanceGainSizingGroupSetup>
    {
        public bool IsCalibrated;
        public double DeltaVt;
        public Enums.DistanceGainSizingReflectorType ReflectorType;
        public double ReflectorDiameter;
        public double RegistrationLevel;

        public bool Equals(DistanceGainSizingGroupSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return IsCalibrated == other.IsCalibrated && DeltaVt.Equals(other.DeltaVt) && ReflectorType == other.ReflectorType &&
                   ReflectorDiameter.Equals(other.ReflectorDiameter) && RegistrationLevel.Equals(other.RegistrationLevel);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DistanceGainSizingGroupSetup);
        }

        public override int GetHashCode() => IsCalibrated.GetHashCode();
    }
}
