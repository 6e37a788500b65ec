using System;
using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage sound velocity properties
	/// </summary>
	public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
	{
		/// <summary>
		/// Gets or sets the type of the wave.
		/// </summary>
		/// <value>
		/// The type of the wave.
		/// </value>
		public WaveType WaveType;

		/// <summary>
		/// Gets or sets the total velocity.
		/// </summary>
		/// <value>
		/// The total velocity.
		/// </value>
		public double TotalVelocity;

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(SoundVelocitySetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// TotalVelocity is compared exactly with double.Equals, without the tolerance other
			// setups use, so any rounding difference counts as a change. Two NaN values compare
			// equal.
			return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// as turns null or any other type into null, which compares unequal.
			return Equals(obj as SoundVelocitySetup);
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
