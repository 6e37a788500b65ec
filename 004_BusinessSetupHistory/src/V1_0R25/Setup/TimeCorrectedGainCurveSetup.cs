/*
 * Holds one time-corrected gain curve: its index, a synchronization flag and its gain points.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R25.Setup
{
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        public int TCGIndex;
        public bool IsSynchro;

        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();

        public bool Equals(TimeCorrectedGainCurveSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Points are compared pairwise in stored order with
            // TimeCorrectedGainPointSetup.Equals. The same points in another order, or one extra
            // point, make the curves unequal.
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
