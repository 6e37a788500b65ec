/*
 * Binds an inspection axis to an encoder identifier. Equality needs both fields, and the object
 * overload also requires the exact runtime type.
 */
using BusinessSetupHistory.V1_0R16.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R16.Setup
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

            return obj.GetType() == this.GetType() && Equals((InspectionEncoderSetup)obj);
        }

        /// <summary>
        /// Multiplies Axis by 397 and xors in the identifier, unchecked so the casts and multiply
        /// wrap. For example, Axis 1 with identifier 2 gives 397 ^ 2 = 399.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return ((int)this.Axis * 397) ^ (int)this.EncoderIdentifier;
            }
        }
    }
}
