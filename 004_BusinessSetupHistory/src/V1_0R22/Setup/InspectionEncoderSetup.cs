/*
 * Links an encoder axis to an encoder identifier and compares two such links by both values
 * exactly.
 */
using System;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup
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

            return Axis == other.Axis &&
                   EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^, so this is ((int)Axis * 397) ^
            // EncoderIdentifier; for an axis value of 1 and an identifier of 2 it gives 397 ^ 2 =
            // 399.
            return (int)Axis * 397 ^ (int)EncoderIdentifier;
        }
    }
}
