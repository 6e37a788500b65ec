using System;

namespace BusinessSetupHistory.V1_0R3.Setup.Calibration
{
    /// <summary>
    /// Calibration state of one part of a context group: only whether it was calibrated is kept.
    /// </summary>
    public class WedgeDelayCalibrationSetup : IEquatable<WedgeDelayCalibrationSetup>
    {
        public bool IsCalibrated;

        public bool Equals(WedgeDelayCalibrationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return IsCalibrated == other.IsCalibrated;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as WedgeDelayCalibrationSetup);
        }

        public override int GetHashCode() => IsCalibrated.GetHashCode();
    }
}
