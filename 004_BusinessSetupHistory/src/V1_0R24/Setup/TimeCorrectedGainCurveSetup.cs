/*
 * Holds a gain curve as an ordered list of time/gain points, together with an index and a synchro
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();
        public int TCGIndex;
        public bool IsSynchro;

        public bool Equals(TimeCorrectedGainCurveSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The index and the flag are checked first. The points must then match pairwise in
            // count and order, so the same points in another order make two curves unequal.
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
