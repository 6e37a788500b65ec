using System;

namespace BusinessSetupHistory.V1_0R48.Setup.Calibration
{
    /// <summary>
    /// Distance gain sizing calibration of a context group: whether it was calibrated and the
    /// transfer correction (DeltaVt) applied to the group gain.
    /// </summary>
    public class DistanceGainSizingGroupSetup : IEquatable<DistanceGainSizingGroupSetup>
    {
        public bool IsCalibrated;
        public double DeltaVt;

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

            return IsCalibrated == other.IsCalibrated && DeltaVt.Equals(other.DeltaVt);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DistanceGainSizingGroupSetup);
        }

        public override int GetHashCode() => IsCalibrated.GetHashCode();
    }
}
