/*
 * Maps one inspection axis to the identifier of the encoder that drives it. Its exact value
 * equality is used when encoding setups compare their axis lists.
 */
using System;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public BusinessSetupHistory.V1_0R35.Setup.Enums.EncoderAxis Axis;
        public UInt32 EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // An instance of a derived type never compares equal to this type.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // An axis whose value is 1 with encoder 3 hashes to (1*397)^3 = 398.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
