/*
 * Holds acquisition settings as two rates and an interleave flag. Equality compares both rates
 * within BusinessSetup.DoublePrecision and the flag exactly, and stops at the first field that
 * differs.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R41.Setup
{
	/// <summary>
	/// Acquisition setup DTO.
	/// </summary>
	public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
	{
		public double Rate;

		public double AppliedRate;

		public bool InterleaveEnabled;

		public bool Equals(AcquisitionSettingsSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return (Comparison.AreApproximatelyEqual(Rate, other.Rate, BusinessSetup.DoublePrecision)) &&
			       (Comparison.AreApproximatelyEqual(AppliedRate, other.AppliedRate, BusinessSetup.DoublePrecision)) &&
			       (InterleaveEnabled == other.InterleaveEnabled);
		}

		public override bool Equals(object other)
		{
			// Any argument that is not an AcquisitionSettingsSetup, null included, becomes null
			// through the as cast and so compares unequal.
			return Equals(other as AcquisitionSettingsSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

	}
}
