using System;
using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage encoder properties
	/// </summary>
	public class EncoderSetup : IEquatable<EncoderSetup>
	{
		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public uint Identifier;

		/// <summary>
		/// Gets or sets the type of the encoder.
		/// </summary>
		/// <value>
		/// The type of the encoder.
		/// </value>
		public EncoderType EncoderType;

		/// <summary>
		/// Gets or sets the resolution.
		/// </summary>
		/// <value>
		/// The resolution.
		/// </value>
		public double Resolution;

		/// <summary>
		/// Gets or sets the polarity.
		/// </summary>
		/// <value>
		/// The polarity.
		/// </value>
		public Polarity Polarity;

		/// <summary>
		/// Gets or sets the direction mode.
		/// </summary>
		/// <value>
		/// The direction mode.
		/// </value>
		public DirectionMode DirectionMode;

		/// <summary>
		/// Enables or disables the resetting of the other encoder counting when counting is reset on an encoder
		/// </summary>
		public bool ResetOtherEncoderOnCount;

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(EncoderSetup other)
		{
			// A null argument never matches; the same instance always does.
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// Every field is compared exactly, Resolution included. double.Equals treats two NaN
			// values as equal, unlike ==.
			return Identifier == other.Identifier && EncoderType == other.EncoderType &&
			       Resolution.Equals(other.Resolution) && Polarity == other.Polarity &&
			       DirectionMode == other.DirectionMode && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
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
			// This overload requires the exact same runtime type, unlike the as-based overloads in
			// most other setups, so a derived encoder setup never equals a base one.
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != GetType())
				return false;
			return Equals((EncoderSetup)obj);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// Overflow in the multiplications wraps instead of throwing. An Identifier above
			// int.MaxValue turns negative when cast but still hashes the same way each time.
			// ResetOtherEncoderOnCount is left out of the hash; equal setups still hash alike
			// because every hashed field is compared exactly.
			unchecked
			{
				var hashCode = (int)Identifier;
				hashCode = (hashCode * 397) ^ (int)EncoderType;
				hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
				hashCode = (hashCode * 397) ^ ((int)Polarity * 397);
				hashCode = (hashCode * 397) ^ (int)DirectionMode;
				return hashCode;
			}
		}
	}
}
