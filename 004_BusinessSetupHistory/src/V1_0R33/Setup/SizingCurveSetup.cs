/*
 * Holds a sizing curve as an ordered list of points, plus a section index and a synchro flag, with
 * value equality over all three.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R33.Setup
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

            // Points are compared in order through SizingPointSetup.Equals, so the same points in
            // a different order make the curves unequal.
            return SectionIndex == other.SectionIndex && IsSynchro == other.IsSynchro && Points.SequenceEqual(other.Points);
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
