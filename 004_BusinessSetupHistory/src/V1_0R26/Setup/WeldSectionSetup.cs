using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage weld parts
	/// </summary>
	public class WeldSectionSetup : IEquatable<WeldSectionSetup>
	{
		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>
		/// The height.
		/// </value>
		public double Height;

		/// <summary>
		/// Returns true if the objects are equals
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(WeldSectionSetup other)
		{
			// A null argument never matches; the same instance always does.
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// Height is the only field and is compared with a 1e-14 tolerance.
			return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
		}

		/// <summary>
		/// Returns true if the objects are equals
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public override bool Equals(object other)
		{
			return Equals(other as WeldSectionSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// Equality uses a tolerance on Height, so every instance shares one hash code.
			return 0;
		}
	}
}
