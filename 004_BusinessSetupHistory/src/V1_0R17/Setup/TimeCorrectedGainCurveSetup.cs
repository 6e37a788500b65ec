/*
 * Models a time-corrected gain curve as an index, a synchro flag and an ordered list of time and
 * gain points, and compares curves by value. The curve's Equals walks both point lists pairwise
 * with SequenceEqual. SequenceEqual calls each point's Equals, which matches time and gain within
 * the default tolerance of AreApproximatelyEqual.
 */
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    public class TimeCorrectedGainCurveSetup : System.IEquatable<TimeCorrectedGainCurveSetup>
    {
        public int TCGIndex;
        public bool IsSynchro;
        /// <summary>
        /// Starts empty. Equals calls SequenceEqual on this list directly, so it has to stay
        /// non-null on the receiving side.
        /// </summary>
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();

        public bool Equals(TimeCorrectedGainCurveSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Point order matters: the same points in another order, or a list with one extra
            // point, make the curves unequal.
            return TCGIndex == other.TCGIndex
                   && IsSynchro == other.IsSynchro
                   && Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainCurveSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class TimeCorrectedGainPointSetup : System.IEquatable<TimeCorrectedGainPointSetup>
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

            // Uses the default-tolerance overload, unlike the explicit 1e-14 passed in
            // ProbePositioningSetup.
            return Math.Comparison.AreApproximatelyEqual(Time, other.Time)
                   && Math.Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
