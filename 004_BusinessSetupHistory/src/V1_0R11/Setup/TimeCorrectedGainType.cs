/*
 * Defines a gain curve as a list of time/gain points plus an index and a flag, and defines the
 * point type itself. The curve's Equals checks the index and the flag first, then walks both point
 * lists with SequenceEqual, which calls each point's IEquatable Equals position by position.
 * Curves with the same points in a different order, or with one extra point, are therefore
 * unequal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();
        public int TCGIndex;
        public bool IsSynchro;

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

            // Points starts as an empty list, but a null list on either side makes SequenceEqual
            // throw ArgumentNullException.
            return TCGIndex == other.TCGIndex &&
                   IsSynchro == other.IsSynchro &&
                   Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainCurveSetup);
        }

        public override int GetHashCode() => base.GetHashCode();
    }

    public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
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

            // No tolerance argument is passed here, unlike the 1E-14 used by most other setups, so
            // Time and Gain use the default of AreApproximatelyEqual.
            return Comparison.AreApproximatelyEqual(Time, other.Time) &&
                   Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
