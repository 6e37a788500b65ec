/*
 * A sizing curve for one section, made of ordered points. Two curves match when their section
 * indexes are equal and their points match pairwise in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using System;
namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class SizingCurveSetup : IEquatable< SizingCurveSetup>
    {
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();
        public int SectionIndex;

        #region IEquatable Members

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

            // The section index is compared first, so the point lists are only walked when the
            // indexes agree.
            return SectionIndex == other.SectionIndex &&
                   Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingCurveSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
