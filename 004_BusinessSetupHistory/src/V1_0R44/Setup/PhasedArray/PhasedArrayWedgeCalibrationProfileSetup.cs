using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup.PhasedArray
{
	/// <summary>
	///     This class store the input Setup for a wedge design point profile.
	/// </summary>
	public class PhasedArrayWedgeCalibrationProfileSetup:
			IEquatable<PhasedArrayWedgeCalibrationProfileSetup>

	{
		/// <summary>
		///     Gets or sets a value indicating whether this instance is a profiled wedge.
		/// </summary>
		public bool IsProfiled;

		/// <summary>
		///     Gets or sets the wedge angle.
		/// </summary>
		/// <value>
		///     The configuration design point angle.
		/// </value>
		public double NominalWedgeAngle;

		/// <summary>
		///     Gets or sets the nominal wedge parameter: T1
		/// </summary>
		/// <value>
		///     The configuration design point tertiary offset.
		/// </value>
		public double NominalTertiaryOffset;

		/// <summary>
		///     Gets or sets the wedge height.
		/// </summary>
		/// <value>
		///     The design point height.
		/// </value>
		public double NominalHeight;

		/// <summary>
		///     Gets or sets the wedge length.
		/// </summary>
		/// <value>
		///     The configuration design point length.
		/// </value>
		public double NominalLength;

		/// <summary>
		///     Gets or sets the diameter of the wedge.
		/// </summary>
		/// <value>
		///     The design point diameter.
		/// </value>
		public double WedgeDiameter;

		#region Equality members

		/// <summary>
		/// IsProfiled must match exactly. The five doubles use the two-argument
		/// AreApproximatelyEqual, so their tolerance is Comparison's default, not the 1e-14 passed
		/// in most other setups.
		/// </summary>
		public bool Equals(PhasedArrayWedgeCalibrationProfileSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return IsProfiled == other.IsProfiled
				&& Comparison.AreApproximatelyEqual(NominalWedgeAngle, other.NominalWedgeAngle)
				&& Comparison.AreApproximatelyEqual(NominalTertiaryOffset, other.NominalTertiaryOffset)
				&& Comparison.AreApproximatelyEqual(NominalHeight, other.NominalHeight)
				&& Comparison.AreApproximatelyEqual(NominalLength, other.NominalLength)
				&& Comparison.AreApproximatelyEqual(WedgeDiameter, other.WedgeDiameter);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PhasedArrayWedgeCalibrationProfileSetup);
		}

		/// <summary>
		/// A constant hash puts every pair that Equals accepts on the same hash, which
		/// tolerance-based equality cannot otherwise ensure. The cost is that all instances share
		/// one bucket.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}

		#endregion
	}
}
