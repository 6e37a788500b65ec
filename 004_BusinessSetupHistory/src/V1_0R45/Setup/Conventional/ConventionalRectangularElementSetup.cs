using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.Conventional
{
	/// <summary>
	///     This class holds setup for one Conventional rectangular element.
	/// </summary>
	public class ConventionalRectangularElementSetup 
		: IEquatable<ConventionalRectangularElementSetup>
	{
		/// <summary>
		///     Gets or sets the length of the element [mm].
		/// </summary>
		public double Length;

		/// <summary>
		///     Gets or sets the width of the element [mm].
		/// </summary>
		public double Width;

		#region IEquatable<ConventionalRectangularElementSetup> implementation

		public bool Equals(ConventionalRectangularElementSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Length and Width are in mm, and each must agree within 1e-14.
			return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) 
				&& Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
		}

		public override bool Equals(object other)
		{
			var otherSetup = other as ConventionalRectangularElementSetup;
			return otherSetup != null && Equals(otherSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}
}
