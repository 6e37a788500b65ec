/*
 * Represents one point of a time-corrected gain curve. It is equal to another point when Time and
 * Gain each agree under the two-argument Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup
{
    public class TimeCorrectedGainPointSetup: IEquatable<TimeCorrectedGainPointSetup>
    {
        public double Time;
        public double Gain;
        
        public bool Equals(TimeCorrectedGainPointSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }          

            return
            Comparison.AreApproximatelyEqual(Time, other.Time) &&
            Comparison.AreApproximatelyEqual(Gain, other.Gain);            
        }

        /// <summary>
        /// The as-cast turns null or any other type into null, which the typed Equals rejects.
        /// </summary>
        public override bool Equals(object obj)
        { return Equals(obj as TimeCorrectedGainPointSetup); }

        public override int GetHashCode()
        { return base.GetHashCode(); }
    }
}
