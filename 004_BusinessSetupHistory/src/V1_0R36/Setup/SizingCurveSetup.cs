/*
 * Holds a sizing curve as ordered points with a section index and a synchronization flag, and
 * compares curves by value.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class SizingCurveSetup : System.IEquatable<SizingCurveSetup>
    {
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();
        public int SectionIndex;
        public bool IsSynchro;

        public bool Equals(SizingCurveSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Points are compared pairwise in order through their own Equals.
            return SectionIndex == other.SectionIndex
                && IsSynchro == other.IsSynchro
                && Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingCurveSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
