/*
 * Describes one sizing curve for a section as an ordered list of time/value points, and compares
 * two curves by section index and point sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R40.Setup
{
    public class SizingCurveSetup : System.IEquatable<SizingCurveSetup>
    {
        public int SectionIndex;

        public List<SizingPointSetup> Points = new List<SizingPointSetup>();
        public bool Equals(SizingCurveSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual walks both lists in order through SizingPointSetup.Equals, so the same
            // points in another order, or one extra point, make the curves unequal.
            return SectionIndex == other.SectionIndex && Points.SequenceEqual(other.Points);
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
