/*
 * Links an encoder axis to an encoder identifier. Two setups are equal only when both values match
 * and the other object has exactly this type.
 */
using System;
using BusinessSetupHistory.V1_0R12.Setup.Enums;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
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
            return Equals((InspectionEncoderSetup)obj);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // With Axis cast to 1 and identifier 5, the hash is (1 * 397) ^ 5 = 392. Inside
                // unchecked, identifiers above int.MaxValue wrap to negatives when cast.
                int hashCode = (int)Axis;
                hashCode = (hashCode * 397) ^ (int)EncoderIdentifier;
                return hashCode;
            }
        }
    }
}
