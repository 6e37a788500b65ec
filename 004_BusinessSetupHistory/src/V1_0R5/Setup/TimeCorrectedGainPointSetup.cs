/*
 * Holds one point of a time-corrected gain curve, a time and a gain, and compares two points by
 * value.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup
{
    public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
    {
        #region Descriptors
        public double Time;
        public double Gain;
        #endregion

        #region Public methods
        public bool Equals(TimeCorrectedGainPointSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Both values use the two-argument overload of Comparison.AreApproximatelyEqual, not
            // the 1e-14 tolerance passed in other setups.
            return Comparison.AreApproximatelyEqual(Time, other.Time)
                   && Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
