/*
 * Stores a latitude/longitude pair and treats two pairs as equal when each coordinate lies within
 * a fixed tolerance of 0.000001.
 */
using System;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class GeoCoordinateSetup : IEquatable<GeoCoordinateSetup>
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        #region EqualityComparison

        public bool Equals(GeoCoordinateSetup other)
        {
            if(other == null)
            {
                return false;
            }

            // Each axis is checked separately: latitudes 45.0000001 and 45.0000005 fall within
            // tolerance, but 45.0 and 45.00001 do not. There is no ReferenceEquals shortcut, so
            // comparing an instance with itself still runs both checks.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Latitude, other.Latitude, 0.000001)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Longitude, other.Longitude, 0.000001);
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

        #endregion
    }
}
