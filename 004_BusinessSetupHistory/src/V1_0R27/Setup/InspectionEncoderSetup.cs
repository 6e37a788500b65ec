/*
 * Assigns an encoder, by identifier, to an inspection axis. Two assignments are equal only for the
 * same runtime type, axis and identifier.
 */
using System;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
	{
		public Enums.EncoderAxis Axis;
		
		public uint EncoderIdentifier;
		
		public bool Equals(InspectionEncoderSetup other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((InspectionEncoderSetup)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// For example, an axis of value 1 with encoder 2 gives 397 ^ 2 = 399.
				return ((int)Axis * 397) ^ (int)EncoderIdentifier;
			}
		}
	}
}
