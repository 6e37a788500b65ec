/*
 * Compares A-scan axis settings by value, treating start, length and resolution as equal when
 * Comparison.AreApproximatelyEqual accepts each pair.
 */
using BaseUtil.Net.Math;

namespace Minoza.Domain.Setup.Group
{
    public class UltrasoundAxis : global::System.IEquatable<UltrasoundAxis>
    {
        public double ascanStart { get; set; }
        public double ascanLength { get; set; }
        public double ascanResolution { get; set; }

        public bool Equals(UltrasoundAxis other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return Comparison.AreApproximatelyEqual(ascanStart, other.ascanStart) &&
                   Comparison.AreApproximatelyEqual(ascanLength, other.ascanLength) &&
                   Comparison.AreApproximatelyEqual(ascanResolution, other.ascanResolution);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // The exact type check makes a derived instance unequal to a base one.
            return obj.GetType() == GetType() && Equals((UltrasoundAxis) obj);
        }

        public override int GetHashCode()
        {
            // Returns the same value for every instance, so approximately equal axes never get
            // different hashes.
            return 0;
        }
    }
}
