/*
 * Holds a sizing curve as an ordered list of points, together with a section index and a synchro
 * flag. Equals compares the index and the flag, then the points in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R34.Setup
{
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();
        public int SectionIndex;
        public bool IsSynchro;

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

            // Points are not sorted, so the same points in a different order make the curves
            // unequal. Each point pair is compared by SizingPointSetup.Equals.
            var equal = SectionIndex == other.SectionIndex &&
                        IsSynchro == other.IsSynchro &&
                        Points.SequenceEqual(other.Points);

            return equal;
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
