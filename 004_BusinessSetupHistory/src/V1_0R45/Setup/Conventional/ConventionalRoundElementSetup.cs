using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.Conventional
{
	/// <summary>
	///     This class holds setup for one conventional round element.
	/// </summary>
	public class ConventionalRoundElementSetup 
		: IEquatable<ConventionalRoundElementSetup>
	{
		/// <summary>
		///     Gets or sets the diameter of the conventional round element. [mm]
		/// </summary>
		public double Diameter;

		#region IEquatable<ConventionalRoundElementSetup> implementation

		public bool Equals(ConventionalRoundElementSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Diameter is in mm and must agree within 1e-14.
			return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
		}

		public override bool Equals(object other)
		{
			var otherSetup = other as ConventionalRoundElementSetup;
			return otherSetup != null && Equals(otherSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
