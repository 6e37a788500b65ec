/*
 * Ties an encoder identifier to an axis. Two assignments match only when both values are equal,
 * and Equals(object) requires the exact same runtime type.
 */
using System;
namespace BusinessSetupHistory.V1_0R41.Setup
{
    using BusinessSetupHistory.V1_0R41.Setup.Enums;

    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public uint EncoderIdentifier;
        public EncoderAxis Axis;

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
            if (obj == null)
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
        /// Example: an axis whose value is 1 and identifier 3 give 1 * 397 ^ 3 = 397 ^ 3 = 398.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
