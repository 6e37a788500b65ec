/*
 * Stores a sizing curve for one section as an ordered list of time/value points, and compares
 * curves point by point. Two curves are equal only when SectionIndex matches, both point lists
 * have the same length, and each pair of points at the same position is equal. A point matches
 * when its time and value each agree within the math helper's default tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup
{
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        public int SectionIndex;
        /// <summary>
        /// Starts as an empty list. Equals passes both lists to SequenceEqual, which throws
        /// ArgumentNullException if either one is null.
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

            // Order counts: points (1, 2) then (3, 4) do not equal the same two points stored in
            // reverse.
            return SectionIndex.Equals(other.SectionIndex) &&
                   Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            // The as cast turns null or a foreign type into null, which the typed Equals rejects.
            return Equals(obj as SizingCurveSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        public double Time;
        public double Value;

        public bool Equals(SizingPointSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Time, other.Time) &&
                   Comparison.AreApproximatelyEqual(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
