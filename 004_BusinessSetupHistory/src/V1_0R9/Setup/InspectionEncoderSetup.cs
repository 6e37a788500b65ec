/*
 * Links an inspection axis to an encoder identifier and compares the pairs exactly. Equals(object)
 * also requires the same runtime type.
 */
using System;
using BusinessSetupHistory.V1_0R9.Setup.Enums;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint        EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Axis == other.Axis &&
                   EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets a large identifier wrap when cast to int instead of throwing.
                // Example: an axis whose value is 1 and encoder 5 give 397 XOR 5 = 392.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
