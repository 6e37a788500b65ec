/*
 * Holds a latitude and longitude pair. Equals passes each coordinate pair to
 * Comparison.AreApproximatelyEqual with 1E-6 as the tolerance. The object overload forwards
 * through an as-cast, so a null or differently typed argument is unequal.
 */
using BaseUtil.Net.Math;
using System;

namespace Minoza.Model.Setup
{
    public class GeoCoordinateSetup : IEquatable<GeoCoordinateSetup>
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool Equals(GeoCoordinateSetup other)
        {
            if(other == null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(Latitude, other.Latitude, 1E-6) && Comparison.AreApproximatelyEqual(Longitude, other.Longitude, 1E-6);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GeoCoordinateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (Latitude.GetHashCode() * 397) ^ Longitude.GetHashCode();
            }
        }
    }
}
