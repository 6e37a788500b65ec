/*
 * Assigns an encoder, by identifier, to an inspection axis. Two assignments are equal only when
 * both the axis and the identifier match exactly.
 */
using System;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;

        public UInt32 EncoderIdentifier;

        #region IEquatable
        public bool Equals(InspectionEncoderSetup other)
        {
            if (other is null) return false;
            if (this == other) return true;

            return this.Axis == other.Axis &&
                   this.EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (this == obj) return true;
            // Runtime types must match, so derived instances never compare equal here.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For an axis whose underlying value is 1 and identifier 2, this gives 397 ^ 2 =
                // 399.
                return ((int)this.Axis * 397) ^ (int)this.EncoderIdentifier;
            }
        }
        #endregion
    }
}
