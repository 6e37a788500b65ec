/*
 * Stores a latitude/longitude pair; Equals compares each axis within the fixed tolerance Epsilon.
 */
using BaseUtil.Net.Math;
using System;

namespace ModelSetupHistory.V1_0R30.Setup
{
    /// <summary>
    /// Represents the coordinates of a geographical location
    /// </summary>
    public class GeoCoordinateSetup : IEquatable<GeoCoordinateSetup>
    {
        /// <summary>
        /// Largest per-coordinate difference that Equals still treats as equal, passed to
        /// Comparison.AreApproximatelyEqual.
        /// </summary>
        private const double Epsilon = 0.000001;

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>
        /// A null or non-GeoCoordinateSetup argument gives false.
        /// </summary>
        public bool Equals(GeoCoordinateSetup other)
        {
            if (other == null)
                return false;

            return Comparison.AreApproximatelyEqual(this.Latitude, other.Latitude, Epsilon) &&
                   Comparison.AreApproximatelyEqual(this.Longitude, other.Longitude, Epsilon);
        }

        public override bool Equals(object other) => Equals(other as GeoCoordinateSetup);

        /// <summary>
        /// Combines the exact double hashes with multiplier 397 and XOR, wrapping on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Latitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Longitude.GetHashCode();
                return hashCode;
            }
        }
    }
}
