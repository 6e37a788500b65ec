/*
 * Holds a time-corrected gain curve's index, synchronization flag and list of points, and compares
 * curves with the points taken in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        public int TCGIndex;
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();
        public bool IsSynchro;

        public bool Equals(TimeCorrectedGainCurveSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // The index and the flag are checked first, so the points are walked only when both
            // match; SequenceEqual throws if either Points list is null.
            return TCGIndex == other.TCGIndex && IsSynchro == other.IsSynchro &&
                   Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj) => Equals(obj as TimeCorrectedGainCurveSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
