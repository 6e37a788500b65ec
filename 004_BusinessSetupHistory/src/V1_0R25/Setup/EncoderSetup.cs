/*
 * Describes one encoder by its identifier, type, resolution, polarity, direction mode and whether
 * counting resets another encoder, with exact value equality over all six fields.
 */
using System;
using BusinessSetupHistory.V1_0R25.Setup.Enums;


namespace BusinessSetupHistory.V1_0R25.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public bool Equals(EncoderSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Resolution uses double.Equals with no tolerance, unlike the setups that pass
            // BusinessSetup.DoublePrecision.
            return Identifier == other.Identifier && EncoderType == other.EncoderType && Resolution.Equals(other.Resolution) && Polarity == other.Polarity && DirectionMode == other.DirectionMode && ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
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

            // Requires the exact same runtime type, so an instance of a derived class never equals
            // an EncoderSetup.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // ResetOtherEncoderOnCount is left out of the hash, and equal objects still get
                // equal hashes. Because * binds tighter than ^, the polarity line XORs in Polarity
                // * 397. A uint identifier above int.MaxValue wraps to a negative value when cast.
                int hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Polarity * 397;
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }

        public uint Identifier;
        public EncoderType EncoderType;
        public double Resolution;
        public Polarity Polarity;
        public DirectionMode DirectionMode;
        public bool ResetOtherEncoderOnCount;
    }
}
