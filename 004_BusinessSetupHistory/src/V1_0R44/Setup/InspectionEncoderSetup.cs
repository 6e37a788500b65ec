/*
 * Maps an encoder axis to an encoder identifier, with exact equality on both fields and a hash
 * mixed from both.
 */
using System;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup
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
            if(ReferenceEquals(this,other))
            {
                return true;
            }
            return Axis == other.Axis &&
                   EncoderIdentifier == other.EncoderIdentifier;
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

            // The runtime type must match exactly, so derived-class instances are never equal to
            // base ones through this overload.
            return obj.GetType() == this.GetType() && Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For example an axis whose value casts to 1 and identifier 5 give 397 ^ 5 = 392.
                return ((Int32)Axis * 397) ^ (Int32)EncoderIdentifier;
            }
        }
    }
}
