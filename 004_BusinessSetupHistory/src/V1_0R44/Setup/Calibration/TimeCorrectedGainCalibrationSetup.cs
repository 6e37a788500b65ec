using System;

namespace BusinessSetupHistory.V1_0R44.Setup.Calibration
{
    /// <summary>
    /// Calibration state of one part of a context group: only whether it was calibrated is kept.
    /// </summary>
    public class TimeCorrectedGainCalibrationSetup : IEquatable<TimeCorrectedGainCalibrationSetup>
    {
        public bool IsCalibrated;

        public bool Equals(TimeCorrectedGainCalibrationSetup other)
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
            return Equals(obj as TimeCorrectedGainCalibrationSetup);
        }

        public override int GetHashCode() => IsCalibrated.GetHashCode();
    }
}
