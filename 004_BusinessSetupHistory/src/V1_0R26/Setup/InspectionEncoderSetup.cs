using System;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage axis/encoder setup
	/// </summary>
	public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
	{
		/// <summary>
		/// Gets or sets the axis.
		/// </summary>
		/// <value>
		/// The axis.
		/// </value>
		public Enums.EncoderAxis Axis;

		/// <summary>
		/// Gets or sets the encoder identifier.
		/// </summary>
		/// <value>
		/// The encoder identifier.
		/// </value>
		public uint EncoderIdentifier;

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(InspectionEncoderSetup other)
		{
			// A null argument never matches; the same instance always does.
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// Both halves of the mapping must match exactly. EncodingSetup sorts these by Axis
			// before comparing its lists.
			return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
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
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The exact runtime type is required, so a derived instance never equals a base one.
			if (obj.GetType() != GetType())
				return false;
			return Equals((InspectionEncoderSetup)obj);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			unchecked
			{
				// Example: an Axis with underlying value 1 and encoder 2 give 397 ^ 2 = 399.
				// unchecked lets large identifiers wrap instead of throwing.
				return ((int)Axis * 397) ^ (int)EncoderIdentifier;
			}
		}
	}
}
