/*
 * Binds an encoder, by identifier, to an inspection axis, with exact equality on both fields and a
 * hash that mixes them.
 */
using BusinessSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R29.Setup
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

            return Axis == other.Axis &&
                   EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: an axis with underlying value 1 and encoder identifier 3 gives (1 *
                // 397) ^ 3 = 398.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
