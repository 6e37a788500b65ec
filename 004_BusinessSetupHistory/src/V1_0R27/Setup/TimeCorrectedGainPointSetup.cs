using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
    /// <summary>
    /// Time corrected gain point
    /// </summary>
    public class TimeCorrectedGainPointSetup: IEquatable<TimeCorrectedGainPointSetup>
    {
        /// <summary>
        /// Time of point
        /// </summary>
        public double Time;

        /// <summary>
        /// Value of gain
        /// </summary>
        public double Gain;
        
        /// <inheritdoc/>
        public bool Equals(TimeCorrectedGainPointSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                // As the reference is the same, we already know the 2 objects are equal
                return true;
            }

            // Both fields go through Comparison with its default tolerance rather than exact ==,
            // so points that differ only by rounding still match.
            return Comparison.AreApproximatelyEqual(Time, other.Time)
                   && 
                   Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            // The as cast gives null for any other type, and the null check in Equals then returns
            // false.
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
