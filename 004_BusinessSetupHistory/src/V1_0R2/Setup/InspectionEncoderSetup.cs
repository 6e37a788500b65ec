/*
 * Pairs an encoder axis with an encoder identifier, with value equality on both fields and a hash
 * built from them.
 */
using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R2.Setup.Enums;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create the inspection encoder setup element
    /// </summary>
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        /// <summary>
        /// Use to check if two instances are equal.
        /// </summary>
        /// <param name="other">The inspection encoder setup to compare with</param>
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

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }

        /// <summary>
        /// Requires an exact runtime type match, so a derived instance never equals this type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((InspectionEncoderSetup)obj);
        }

        /// <summary>
        /// Combines the two fields as (axis * 397) XOR identifier, unchecked. For an axis with
        /// underlying value 1 and identifier 2: 1*397 = 397, and 397 XOR 2 = 399.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)Axis;
                hashCode = (hashCode * 397) ^ (int)EncoderIdentifier;
                return hashCode;
            }
        }
    }
}
