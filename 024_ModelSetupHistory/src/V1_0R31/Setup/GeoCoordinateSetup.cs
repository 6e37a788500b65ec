namespace ModelSetupHistory.V1_0R31.Setup
{
	using System;

	/// <summary>
	/// Defines a precise location on the earth defined by its latitude and longitude.
	/// </summary>
	public class GeoCoordinateSetup : IEquatable<GeoCoordinateSetup>
	{
		/// <summary>
		/// Get or set the geographic coordinate's latitude in decimal degrees.
		/// </summary>
		public double Latitude { get; set; }

		/// <summary>
		/// Get or set the geographic coordinate's longitude in decimal degrees.
		/// </summary>
		public double Longitude { get; set; }

		/// <seealso href="https://msdn.microsoft.com/en-us/library/ms131190(v=vs.100).aspx#Anchor_3" />
		public bool Equals(GeoCoordinateSetup other)
		{
			if (other == null)
				return false;

			// Latitude and longitude must each match within the 1e-06 tolerance given to
			// AreApproximatelyEqual, so coordinates that differ only by tiny rounding still
			// compare equal.
			return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(this.Latitude, other.Latitude, 1e-06) &&
				BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(this.Longitude, other.Longitude, 1e-06);
		}

		/// <seealso href="https://msdn.microsoft.com/en-us/library/ms131190(v=vs.100).aspx#Anchor_3" />
		public override bool Equals(object other)
		{
			// An argument of another type becomes null through 'as', so it compares unequal.
			return this.Equals(other as GeoCoordinateSetup);
		}

		/// <seealso href="https://msdn.microsoft.com/en-us/library/ms131190(v=vs.100).aspx#Anchor_4" />
		public override int GetHashCode()
		{
			return (this.Latitude.GetHashCode() * 397) ^ this.Longitude.GetHashCode();
		}
	}
}
