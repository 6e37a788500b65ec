/*
 * Pairs an encoder identifier with an axis and gives the pair value equality, with both fields
 * required to match exactly. The object overload also requires the exact same runtime type, so
 * through it an instance of a derived class never equals a base instance.
 */
using BusinessSetupHistory.V1_0R13.Setup.Enums;
using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    [Serializable]
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        /// <inheritdoc/>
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

        /// <inheritdoc/>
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
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((InspectionEncoderSetup) obj);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            unchecked
            {
                // Example: an Axis whose numeric value is 1 with EncoderIdentifier 5 gives 397 ^ 5
                // = 392. Identifiers above int.MaxValue wrap to negative ints under unchecked.
                return ((int) Axis * 397) ^ (int) EncoderIdentifier;
            }
        }
    }
}
