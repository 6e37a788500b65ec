using BaseUtil.Net.Math;
using System;

namespace Minoza.BusinessCore.Setup
{
	/// <summary>
	/// Acquisition Settings
	/// </summary>
	public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
	{
		/// <summary>
		/// Acquisition rate
		/// </summary>
		public double Rate;

		/// <summary>
		/// Applied acquisition rate
		/// </summary>
		public double AppliedRate;

		/// <summary>
		/// Data interleaving activation.
		/// If false, data is stored in a non-interleaved way internally.
		/// </summary>
		public bool InterleaveEnabled;

		/// <summary>
		/// The two rates are compared with a tolerance of 1e-14, so tiny floating point drift still
		/// counts as equal. InterleaveEnabled must match exactly.
		/// </summary>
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

			return(Comparison.AreApproximatelyEqual(Rate, other.Rate, 1e-14) &&
				Comparison.AreApproximatelyEqual(AppliedRate, other.AppliedRate, 1e-14) &&
				InterleaveEnabled == other.InterleaveEnabled);
		}

		/// <summary>
		/// A null or a non-AcquisitionSettingsSetup argument becomes null through "as", and so
		/// gives false.
		/// </summary>
		public override bool Equals(object other)
		{
			return Equals(other as AcquisitionSettingsSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
