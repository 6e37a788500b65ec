/*
 * Links an inspection axis to an encoder identifier, with exact equality on both and a hash that
 * mixes the two.
 */
using System;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the same runtime type, so a derived instance never compares equal to a base
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)Axis;
                // The uint identifier is cast to int inside unchecked, so values above
                // int.MaxValue wrap to negatives before mixing.
                hashCode = (hashCode * 397) ^ (int)EncoderIdentifier;

                return hashCode;
            }
        }
    }
}
