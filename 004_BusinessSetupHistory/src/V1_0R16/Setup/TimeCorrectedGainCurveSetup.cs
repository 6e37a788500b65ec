/*
 * Holds a time-corrected gain curve, made of an index, a synchro flag and an ordered list of
 * points, and compares curves by value.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        public int TCGIndex;
        public bool IsSynchro;
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();

        public bool Equals(TimeCorrectedGainCurveSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Points are compared pairwise in list order with TimeCorrectedGainPointSetup.Equals,
            // so the same points in another order, or a different count, make two curves unequal.
            return TCGIndex == other.TCGIndex && IsSynchro == other.IsSynchro && Points.SequenceEqual(other.Points);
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
}
