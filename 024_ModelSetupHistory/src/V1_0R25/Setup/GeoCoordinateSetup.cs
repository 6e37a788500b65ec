/*
 * Holds a latitude/longitude pair and defines equality with a tolerance, so two coordinates that
 * differ only by tiny floating-point noise count as equal.
 */
using BaseUtil.Net.Math;
using System;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class GeoCoordinateSetup : IEquatable<GeoCoordinateSetup>
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        #region IEquatable
        public bool Equals(GeoCoordinateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Each axis is checked on its own through Comparison.AreApproximatelyEqual with a
            // tolerance argument of 0.000001, and both axes must pass.
            return Comparison.AreApproximatelyEqual(Latitude, other.Latitude, 0.000001)
                && Comparison.AreApproximatelyEqual(Longitude, other.Longitude, 0.000001);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GeoCoordinateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return Latitude.GetHashCode() * 397 ^ Longitude.GetHashCode();
            }
        }

        #endregion
    }
}
