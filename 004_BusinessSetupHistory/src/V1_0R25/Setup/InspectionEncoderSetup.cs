/*
 * Pairs an encoder axis with an encoder identifier and compares both exactly.
 */
using System;
using BusinessSetupHistory.V1_0R25.Setup.Enums;

namespace BusinessSetupHistory.V1_0R25.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;

        }

        /// <summary>
        /// The exact GetType check means an instance of a derived type never equals a base
        /// instance, even when the fields match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((InspectionEncoderSetup) obj);
        }

        public override int GetHashCode()
        {
            // Example: an Axis with underlying value 1 and EncoderIdentifier 5 give 397 ^ 5 = 392.
            // unchecked lets an identifier above int.MaxValue wrap to a negative int rather than
            // throw.
            unchecked {
                return ((int) Axis * 397) ^ (int) EncoderIdentifier;
            }
        }
    }
}
