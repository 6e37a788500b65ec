/*
 * Holds a latitude and longitude pair. Two pairs count as equal when both coordinates agree within
 * 1E-06; beyond the null check, there is no reference or type shortcut.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class GeoCoordinateSetup: IEquatable<GeoCoordinateSetup>
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        #region Equality

        public bool Equals(GeoCoordinateSetup other)
        {
            if (other == null) return false;
            return
                Comparison.AreApproximatelyEqual(Latitude, other.Latitude, 1E-06) &&
                Comparison.AreApproximatelyEqual(Longitude, other.Longitude, 1E-06);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GeoCoordinateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the raw double hashes of the two coordinates with multiply-by-397 and
                // XOR.
                return (Latitude.GetHashCode() * 397) ^ Longitude.GetHashCode();
            }
        }

        #endregion
    }
}
