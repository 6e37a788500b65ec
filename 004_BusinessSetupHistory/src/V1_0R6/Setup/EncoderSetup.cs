/*
 * Describes one encoder: identifier, type, resolution, polarity, direction mode, and whether its
 * count resets another encoder. Every field is compared exactly, and the hash is built from all
 * fields except the reset flag.
 */
using System;
using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        public uint Identifier;

        public EncoderType EncoderType;

        public double Resolution;

        public Polarity Polarity;

        public DirectionMode DirectionMode;

        public bool ResetOtherEncoderOnCount;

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

            // Resolution uses double.Equals rather than a tolerance, unlike most setup classes, so
            // 0.1 and 0.1000000001 count as different.
            return Identifier == other.Identifier &&
                EncoderType == other.EncoderType &&
                Resolution.Equals(other.Resolution)&&
                Polarity == other.Polarity &&
                DirectionMode == other.DirectionMode &&
                ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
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

            // The runtime types must match exactly, so through this overload an instance of a
            // derived class never equals an EncoderSetup.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            // ResetOtherEncoderOnCount is left out, so encoders that differ only in that flag
            // share a hash while Equals still tells them apart.
            return ((((int)Identifier * 397 ^ (int)EncoderType)*397 ^ Resolution.GetHashCode())*397 ^ (int)Polarity*397)*397 ^ (int)DirectionMode;
        }
    }
}
