using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R41.Setup
{
	/// <summary>
	/// Angular area element setup DTO
	/// </summary>
	public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
	{
		/// <summary>
		/// Gets or sets the angle
		/// </summary>
		public double Angle;

		/// <summary>
		/// Gets or sets the height
		/// </summary>
		public double Height;

		/// <summary>
		/// Height and angle compare within BusinessSetup.DoublePrecision, so tiny differences from
		/// serialization round-trips still count as equal.
		/// </summary>
		public bool Equals(AngularWeldSectionSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return (Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision)) &&
			       (Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision));
		}

		public override bool Equals(object other)
		{
			return Equals(other as AngularWeldSectionSetup);
		}

		public override int GetHashCode()
		{
			// Equality is approximate, so a constant keeps hash codes equal for equal objects.
			return 0;
		}
	}
}
