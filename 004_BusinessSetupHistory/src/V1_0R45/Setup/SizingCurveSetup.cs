/*
 * Pairs a section index with an ordered list of sizing points, and treats two curves as equal when
 * the index matches and the points match one by one in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        /// <summary>
        /// Time interval during which this slope is acting.
        /// </summary>
        public int SectionIndex;

        /// <summary>
        /// Control points the Bezier curve interpolates between.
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
            // SequenceEqual compares the lists pairwise through SizingPointSetup's own Equals, so
            // points [A, B] differ from [B, A] and lists of different length never match; both
            // lists must be non-null.
            return this.SectionIndex == other.SectionIndex
                   && this.Points.SequenceEqual(other.Points);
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
