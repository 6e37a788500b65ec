/*
 * Holds a sizing curve as a section index and a list of points; curves are equal when the index
 * matches exactly and the points match pairwise in the same order and count.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    using System;

    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        public int SectionIndex;

        /// <summary>
        /// Initialized empty so SequenceEqual never receives a null list from a newly created
        /// instance.
        /// </summary>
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
