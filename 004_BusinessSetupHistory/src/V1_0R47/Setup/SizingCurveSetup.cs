/*
 * Models a sizing curve as a section index plus an ordered list of time/value points, with a deep
 * copy and value equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        public int SectionIndex;
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();

        #region Clone

        /// <summary>
        /// Each point is cloned, so the copy's list and its points can be changed without touching
        /// the source curve.
        /// </summary>
        public SizingCurveSetup Clone()
        {
            return new SizingCurveSetup
            {
                SectionIndex = SectionIndex,
                Points = Points.Select(p => p.Clone()).ToList()
            };
        }

        #endregion

        #region IEquatable

        public bool Equals(SizingCurveSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // The section index must match exactly, and the points must match pairwise in the same
            // order, so a reordered curve is unequal.
            return SectionIndex == other.SectionIndex
                   && Points.SequenceEqual(other.Points);

        }
        public override bool Equals(object obj) { return Equals(obj as SizingCurveSetup); }
        public override int GetHashCode() { return 0; }

        #endregion
    }
}
