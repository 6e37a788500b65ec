/*
 * Describes one encoder's identifier, type, resolution, polarity, direction mode and reset flag.
 * Equality is exact on every field, and the hash combines five of them.
 */
using System;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class EncoderSetup : IEquatable<EncoderSetup>
	{
		public uint               Identifier;
		public Enums.EncoderType  EncoderType;
		public double             Resolution;
		public Enums.Polarity     Polarity;
		public Enums.DirectionMode DirectionMode;
		public bool               ResetOtherEncoderOnCount;

		public bool Equals(EncoderSetup other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;

			// Resolution uses double.Equals, which is an exact match in which NaN equals NaN.
			return Identifier               == other.Identifier       &&
			       EncoderType              == other.EncoderType      &&
			       Resolution.Equals(other.Resolution)                &&
			       Polarity                 == other.Polarity         &&
			       DirectionMode            == other.DirectionMode    &&
			       ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires the exact runtime type, so an instance of a derived class never equals a
			// base instance through this overload.
			if (obj.GetType() != GetType()) return false;
			return Equals((EncoderSetup)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = (int)Identifier;
				hashCode = (hashCode * 397) ^ (int)EncoderType;
				hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
				// Multiplication binds before ^, so Polarity is multiplied by 397 before the XOR.
				// For example, Identifier 1 and a type of value 2 first give 1*397 ^ 2 = 399.
				hashCode = (hashCode * 397) ^ (int)Polarity * 397;
				hashCode = (hashCode * 397) ^ (int)DirectionMode;
				return hashCode;
			}
		}
	}
}
