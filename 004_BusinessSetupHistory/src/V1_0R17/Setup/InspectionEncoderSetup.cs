/*
 * Pairs one inspection axis with the identifier of the encoder that drives it; EncodingSetup sorts
 * these by axis and compares them with this equality.
 */
using System;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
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

            // An exact type match is required, so an instance of a derived type never equals this
            // one through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Large uint identifiers wrap when cast to int, and unchecked lets the multiply
                // wrap instead of throwing; for example, axis value 1 and identifier 2 give 397 ^
                // 2 = 399.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }

        /// <summary>
        /// The axis
        /// </summary>
        public Enums.EncoderAxis Axis;

        /// <summary>
        /// The corresponding encoder identifier
        /// </summary>
        public uint EncoderIdentifier;
    }
}
