/*
 * Assigns an encoder, by identifier, to an inspection axis, with exact equality over both fields
 * and a hash code combining them.
 */
using System;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must be the same, so a derived instance never equals a base
            // instance here.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((InspectionEncoderSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // An axis whose value is 1 with encoder 2 gives (1*397)^2 = 399.
                return ((int) Axis * 397) ^ (int) EncoderIdentifier;
            }
        }
    }
}
