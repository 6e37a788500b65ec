/*
 * Stores a latitude/longitude pair. Two pairs are equal when Comparison.AreApproximatelyEqual
 * accepts each coordinate, with the class constant 1e-6 passed as the precision.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R33.Setup
{
	public class GeoCoordinateSetup : System.IEquatable<GeoCoordinateSetup>
	{
		public //RW
		double Latitude
		{
			get;
			set;
		}

		public //RW
		double Longitude
		{
			get;
			set;
		}

		public bool Equals(GeoCoordinateSetup other)
		{
			if (other == null)
			{
				return false;
			}

			return Comparison.AreApproximatelyEqual(this.Latitude, other.Latitude, NumberOfDigitsAfterDecimalPoint) && Comparison.AreApproximatelyEqual(this.Longitude, other.Longitude, NumberOfDigitsAfterDecimalPoint);
		}

		public override bool Equals(object other)
		{
			return this.Equals(other as GeoCoordinateSetup);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return (this.Latitude.GetHashCode() * 397) ^ this.Longitude.GetHashCode();
			}
		}

		/// <summary>
		/// Passed as the precision argument to both coordinate comparisons in Equals.
		/// </summary>
		private const double NumberOfDigitsAfterDecimalPoint = 1e-6;
	}
}
