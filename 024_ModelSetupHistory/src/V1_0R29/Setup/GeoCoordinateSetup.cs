/*
 * Holds a latitude and longitude pair that compares equal when both coordinates are within a 1e-6
 * tolerance.
 */
using BaseUtil.Net.Math;
using System;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class GeoCoordinateSetup : IEquatable<GeoCoordinateSetup>
    {
        public bool Equals(GeoCoordinateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The tolerance is fixed here instead of using ModelSetup.DoublePrecision, and it
            // applies to each coordinate separately.
            const double coordinatePrecision = 1e-6;
            return Latitude.AreApproximatelyEqual(other.Latitude, coordinatePrecision) &&
                   Longitude.AreApproximatelyEqual(other.Longitude, coordinatePrecision);
        }
        public override bool Equals(object other)
        {
            return Equals(other as GeoCoordinateSetup);
        }

        public override int GetHashCode()
        {
            // Because * binds tighter than ^, this is (Latitude hash * 397) ^ Longitude hash,
            // taken over the exact values.
            return Latitude.GetHashCode() * 397 ^ Longitude.GetHashCode();
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
