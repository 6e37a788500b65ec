using System;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    /// <summary>
    /// One encoder. EncodingSetup orders encoders by Identifier before comparing them.
    /// </summary>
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

            // Resolution is compared exactly, with no tolerance, unlike most doubles in this
            // model.
            return Identifier == other.Identifier &&
                EncoderType == other.EncoderType &&
                Resolution.Equals(other.Resolution) &&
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

            // Exact type check, so an instance of a derived type never equals a base instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((EncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor chain wrap on overflow instead of throwing.
            // ResetOtherEncoderOnCount is left out, which only widens collisions; equal objects
            // still hash alike.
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

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Gets the encoder type.
        /// </summary>
        public Enums.EncoderType EncoderType;

        /// <summary>
        /// Gets the resolution (units / mm or rev).
        /// </summary>
        public double Resolution;

        /// <summary>
        /// Gets the polarity.
        /// </summary>
        public Enums.Polarity Polarity;

        public Enums.DirectionMode DirectionMode;

        /// <summary>
        /// If this encoder MUST reset when the other encoder AXIS relative distance is moved by a +/- acquisition resolution
        /// </summary>
        public bool ResetOtherEncoderOnCount;
    }
}
