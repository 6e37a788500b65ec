using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage points of the tcg curves
	/// </summary>
	public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
	{
		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		/// <value>
		/// The time.
		/// </value>
		public double Time;

		/// <summary>
		/// Gets or sets the gain.
		/// </summary>
		/// <value>
		/// The gain.
		/// </value>
		public double Gain;

		/// <summary>
		/// Returns true if the data objects are equals
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(TimeCorrectedGainPointSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// Time and Gain use the default tolerance of Comparison.AreApproximatelyEqual, not the
			// 1e-14 passed in the geometry setups.
			return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Gain, other.Gain);
		}

		/// <summary>
		/// Returns true if the objects are equals
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// A null or non-point argument becomes null through as and compares unequal.
			return Equals(obj as TimeCorrectedGainPointSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
