/*
 * Models a time-corrected gain curve as an index, a synchro flag and an ordered list of time/gain
 * points. Two curves are equal when index and flag match and their points match pairwise in list
 * order, each point using its own tolerant comparison.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    public class TimeCorrectedGainCurveSetup : System.IEquatable<TimeCorrectedGainCurveSetup>
    {
        public int TCGIndex;
        public bool IsSynchro;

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

            // Points is read without a null check, and the field starts as an empty list. Equal
            // curves must list their points in the same order.
            return TCGIndex == other.TCGIndex && IsSynchro == other.IsSynchro && Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as TimeCorrectedGainCurveSetup);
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

            // Time and Gain are both compared without an explicit tolerance argument.
            return Comparison.AreApproximatelyEqual(Time, other.Time)
                   && Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
