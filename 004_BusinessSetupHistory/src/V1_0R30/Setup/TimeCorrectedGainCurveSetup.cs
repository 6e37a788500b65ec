/*
 * Stores a time-corrected gain curve as a list of points, plus an index and a synchro flag. Equals
 * requires the same index, the same flag and the same points in the same order, each point
 * compared by its own Equals.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R30.Setup
{
    public class TimeCorrectedGainCurveSetup : System.IEquatable<TimeCorrectedGainCurveSetup>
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

            // Order counts: points (t1, t2) against (t2, t1) are unequal. Points must be non-null
            // on both sides, because SequenceEqual throws on a null sequence.
            return TCGIndex == other.TCGIndex
                && IsSynchro == other.IsSynchro
                && Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainCurveSetup);
        }
        
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
