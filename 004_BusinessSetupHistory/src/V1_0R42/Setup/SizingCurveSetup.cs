/*
 * Holds a sizing curve as a section index plus a list of points. Two curves match when the indices
 * are equal and the points pair up one by one in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-09-22.
    /// </summary>
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        public int SectionIndex;
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();

        public bool Equals(SizingCurveSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // SequenceEqual calls SizingPointSetup.Equals on each pair and fails when the point
            // counts differ. A null Points list on either side makes it throw
            // ArgumentNullException.
            return SectionIndex == other.SectionIndex && Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingCurveSetup);
        }

        public override int GetHashCode()
        {
            // Suppresses resharper warning.
            return base.GetHashCode();
        }
    }
}
