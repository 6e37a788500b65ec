/*
 * Identifies the encoder that drives one inspection axis and compares two such records by value:
 * the same axis and the same encoder number.
 */
using System;
using System.Security.AccessControl;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    /// <summary>
    /// Inspection setup raw data: InspectionEncoderSetup
    /// </summary>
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

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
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

            // The exact runtime type must match, so an instance of a derived class never equals a
            // base instance through this overload, although the typed Equals above does not check
            // type.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash mixes both fields. If (int)Axis is 1 and EncoderIdentifier is 3, then 1
                // * 397 = 397 and 397 XOR 3 = 398; unchecked lets the multiply wrap instead of
                // throwing.
                var hashCode = (int)Axis;
                hashCode = (hashCode * 397) ^ (int)EncoderIdentifier;
                return hashCode;
            }
        }
    }
}
