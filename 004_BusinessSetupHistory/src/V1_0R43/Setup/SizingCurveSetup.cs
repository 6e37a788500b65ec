/*
 * Pairs a section index with a list of sizing points and compares two curves by value.
 * SectionIndex must match exactly, then the points are compared pairwise in list order through
 * SizingPointSetup's equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        public int SectionIndex;

        public bool Equals(SizingCurveSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return SectionIndex == other.SectionIndex
                && Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj) => Equals(obj as SizingCurveSetup);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Starts empty. Equals calls SequenceEqual on it, so it must stay non-null on both sides.
        /// </summary>
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();
    }
}
