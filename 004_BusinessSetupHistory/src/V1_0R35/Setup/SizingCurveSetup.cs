/*
 * Holds a sizing curve as an ordered list of points, with a section index and a synchro flag, and
 * compares it by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();
        public int SectionIndex;
        public bool IsSynchro;

        public bool Equals(SizingCurveSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Points are compared pair by pair in list order, so the same points in a different
            // order do not match.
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
