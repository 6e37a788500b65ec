/*
 * Describes one encoder: its identifier, type, resolution, tolerance, polarity, direction mode and
 * whether counting resets another encoder. Unlike most setup types here, Equals compares the
 * doubles exactly with double.Equals, and Equals(object) requires the exact same runtime type. The
 * hash combines every field except ResetOtherEncoderOnCount, so instances differing only in that
 * flag share a hash.
 */
using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public class EncoderSetup : IEquatable<EncoderSetup>
    {
        [XmlAttribute]
        public uint Identifier;

        [XmlAttribute]
        public EncoderType EncoderType;

        [XmlAttribute]
        public double Resolution;

        [XmlAttribute]
        public double Tolerance;

        [XmlAttribute]
        public EncoderPolarity Polarity;

        [XmlAttribute]
        public DirectionMode DirectionMode;

        [XmlAttribute]
        public bool ResetOtherEncoderOnCount;

        /// <summary>
        /// Resolution and Tolerance must be exactly equal doubles, so 0.1 and a computed
        /// 0.1000000001 count as different.
        /// </summary>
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

            return this.Identifier == other.Identifier
                   && this.EncoderType == other.EncoderType
                   && this.Resolution.Equals(other.Resolution)
                   && this.Tolerance.Equals(other.Tolerance)
                   && this.Polarity == other.Polarity
                   && this.DirectionMode == other.DirectionMode
                   && this.ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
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

            // An instance of a subclass never compares equal here, even when every field matches,
            // because the runtime types differ.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((EncoderSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // An Identifier above int.MaxValue wraps to a negative int in this cast, and
                // unchecked lets the multiplications overflow silently.
                int hashCode = (int) this.Identifier;
                hashCode = (hashCode*397) ^ (int) this.EncoderType;
                hashCode = (hashCode*397) ^ this.Resolution.GetHashCode();
                hashCode = (hashCode*397) ^ this.Tolerance.GetHashCode();
                // Multiplication binds tighter than XOR, so Polarity enters as its value times
                // 397. With hashCode 0 and a polarity value of 2, this line yields 794.
                hashCode = (hashCode*397) ^ (int) this.Polarity*397;
                hashCode = (hashCode*397) ^ (int) this.DirectionMode;
                return hashCode;
            }
        }
    }
}
