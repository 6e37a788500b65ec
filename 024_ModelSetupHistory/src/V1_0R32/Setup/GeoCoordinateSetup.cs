/*
 * Holds a latitude and longitude pair and treats two coordinates as equal when both parts pass
 * Comparison.AreApproximatelyEqual with the 1e-06 tolerance.
 */
using BaseUtil.Net.Math;
using System;

namespace ModelSetupHistory.V1_0R32.Setup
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

            // The tolerance is fixed here rather than taken from ModelSetup.DoublePrecision, so
            // coordinates get a far coarser margin than the 1E-14 used for other setup doubles.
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
                return (Latitude.GetHashCode() * 397) ^ Longitude.GetHashCode();
            }
        }
    }
}
