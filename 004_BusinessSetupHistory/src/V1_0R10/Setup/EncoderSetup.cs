/*
 * Describes one encoder: its identifier, type, resolution, polarity, direction mode, and whether
 * it resets the other encoder on count. Unlike most setup types here, Equals compares Resolution
 * exactly rather than within a tolerance. The object overload also requires the runtime types to
 * be identical.
 */
using System;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup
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
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Resolution uses double.Equals, so 0.1 and 0.1000000000000001 are unequal. The same
            // values would match under BusinessSetup.DoublePrecision.
            return (Identifier == other.Identifier)
                   && (EncoderType == other.EncoderType)
                   && Resolution.Equals(other.Resolution)
                   && (Polarity == other.Polarity)
                   && (DirectionMode == other.DirectionMode)
                   && (ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount);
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
            // Compares runtime types, so an instance of a derived type never equals a base
            // EncoderSetup, even when every field matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((EncoderSetup) obj);
        }

        /// <summary>
        /// Mixes every compared field except ResetOtherEncoderOnCount. Leaving it out only makes
        /// collisions more likely; equal encoders still hash alike. The casts to int and the
        /// multiplications wrap without an exception inside unchecked.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)Identifier;
                hashCode = (hashCode * 397) ^ (int)EncoderType;
                hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
                hashCode = (hashCode * 397) ^ ((int)Polarity * 397);
                hashCode = (hashCode * 397) ^ (int)DirectionMode;
                return hashCode;
            }
        }
    }
}
