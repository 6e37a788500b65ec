/*
 * Links an encoder axis to an encoder identifier. Equals compares both fields exactly, and the
 * object overload also requires the exact same runtime type.
 */
using BusinessSetupHistory.V1_0R34.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R34.Setup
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
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For example, Axis with underlying value 1 and EncoderIdentifier 2 give 397 ^ 2 =
                // 399. The casts wrap large identifiers into negative ints, and unchecked keeps
                // that from throwing.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
