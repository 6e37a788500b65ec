/*
 * Assigns an encoder, by identifier, to an inspection axis. Equality matches both values exactly
 * and requires the same runtime type, and the hash mixes the two.
 */
using System;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return this.Axis == other.Axis && this.EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((InspectionEncoderSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // An axis value of 1 with identifier 2 gives 397 ^ 2 = 399. Identifiers above
                // int.MaxValue wrap to negative in the cast.
                return ((int) this.Axis*397) ^ (int) this.EncoderIdentifier;
            }
        }
    }
}
