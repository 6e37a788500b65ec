/*
 * Represents a sizing curve as a section index plus an ordered list of points, with a deep copy
 * and value equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        public int SectionIndex;

        /// <summary>
        /// Each point is cloned through SizingPointSetup.Clone, so the copy's list and its points
        /// are independent of the source.
        /// </summary>
        public SizingCurveSetup Clone()
        {
            return new SizingCurveSetup
            {
                SectionIndex = SectionIndex,
                Points = (from x in Points select x.Clone()).ToList()
            };
        }

        /// <summary>
        /// Starts as an empty list, so Equals and Clone always have a list to work on for a new
        /// curve.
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
            if (SectionIndex != other.SectionIndex)
            {
                return false;
            }
            // Points must match pairwise in the same order, so equal points listed in a different
            // order give false.
            return Points.SequenceEqual(other.Points);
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
