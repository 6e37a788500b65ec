/*
 * A sizing curve made of a section index and an ordered list of sizing points, with a deep copy
 * and order-sensitive equality.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        public int SectionIndex;
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();

        /// <summary>
        /// Each point is cloned into a new list, so editing the copy's points or list leaves this
        /// curve untouched. A null Points list makes Select throw.
        /// </summary>
        public SizingCurveSetup Clone()
        {
            return new SizingCurveSetup
                       {
                           SectionIndex = SectionIndex,
                           Points = Points.Select(p => p.Clone()).ToList()
                       };
        }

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

            // Points are matched pairwise in order through SizingPointSetup.Equals, so the same
            // points in a different order compare unequal.
            return SectionIndex == other.SectionIndex && Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingCurveSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
