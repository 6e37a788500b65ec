using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup.PhasedArray
{
	/// <summary>
	///     Definition of the wedge parameters.
	/// </summary>
	public class PhasedArrayWedgeOffsetSetup
		:	IEquatable<PhasedArrayWedgeOffsetSetup>
	{
		/// <summary>
		///     Primary axis wedge offset
		/// </summary>
		/// <remarks>Width of the wedge definition</remarks>
		public double Primary;

		/// <summary>
		///     Secondary axis wedge offset
		/// </summary>
		/// <remarks>Position of the beam index (exit point) along the length</remarks>
		public double Secondary;

		/// <summary>
		///     Tertiary axis wedge offset
		/// </summary>
		/// <remarks>Position of the element index increasing origin along the height</remarks>
		public double Tertiary;

		#region IEquatable<PhasedArrayWedgeOffsetSetup> implementation

		/// <summary>
		/// Each axis offset uses Comparison's default tolerance through the two-argument overload.
		/// This differs from the explicit 1e-14 used on the wedge's own dimensions.
		/// </summary>
		public bool Equals(PhasedArrayWedgeOffsetSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Comparison.AreApproximatelyEqual(Primary, other.Primary)
				&& Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
				&& Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
		}

		public override bool Equals(object obj)
		{
			var other = obj as PhasedArrayWedgeOffsetSetup;
			return other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
