using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup.FocalLaws
{
	/// <summary>
	///     This class holds the definition of the used beam formation type.
	/// </summary>
	public class CustomBeamFormationSetup
		: IEquatable<CustomBeamFormationSetup>
	{

		/// <summary>
		///     Gets the focus depth.
		/// </summary>
		public double FocusDepth;

		#region IEquatable<CustomBeamFormationSetup>

		public bool Equals(CustomBeamFormationSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// This uses the two-argument overload, so the tolerance is Comparison's default rather
			// than the 1e-14 of the other beam formations.
			return Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);
		}

		public override bool Equals(object other)
		{
			return Equals(other as CustomBeamFormationSetup);
		}

		public override int GetHashCode()
		{
			return 0;
		}
		#endregion
	}
}
