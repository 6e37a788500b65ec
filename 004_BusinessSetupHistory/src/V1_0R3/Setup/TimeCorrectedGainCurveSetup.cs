/*
 * Holds a time-corrected gain curve: an index, a synchro flag and an ordered list of gain points,
 * compared by value.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R3.Setup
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
            // Points are compared element by element in order, through each point's typed Equals.
            // Both lists have to be non-null, since SequenceEqual throws ArgumentNullException on
            // a null source.
            return TCGIndex == other.TCGIndex &&
                IsSynchro == other.IsSynchro &&
                Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainCurveSetup);
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
