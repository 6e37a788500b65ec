/*
 * Stores a latitude and longitude as auto-properties and treats two coordinates as equal when both
 * pass AreApproximatelyEqual with a tolerance argument of 1e-06.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class GeoCoordinateSetup : IEquatable<GeoCoordinateSetup>
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool Equals(GeoCoordinateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(Latitude, other.Latitude, 1e-06) &&
                   Comparison.AreApproximatelyEqual(Longitude, other.Longitude, 1e-06);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GeoCoordinateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the two double hashes with the 397 multiply-and-XOR pattern.
                var hashCode = Latitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Longitude.GetHashCode();
                return hashCode;
            }
        }
    }
}
