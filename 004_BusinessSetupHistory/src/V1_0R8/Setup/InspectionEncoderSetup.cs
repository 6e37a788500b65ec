/*
 * Pairs a mechanical axis with an encoder identifier and gives the pair exact value equality. The
 * hash code mixes the same two fields, so equal pairs always hash alike.
 */
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// This class describes an encoder usage within certain axis.
    /// </summary>
    public class InspectionEncoderSetup : System.IEquatable<InspectionEncoderSetup>
    {
        /// <summary>
        /// Get the mechanical axis.
        /// </summary>
        public EncoderAxis Axis;

        /// <summary>
        /// Get the encoder identifier.
        /// </summary>
        public uint EncoderIdentifier;

        /// <inheritdoc />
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

        /// <inheritdoc />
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

            // The runtime types must match exactly, so an instance of a derived type never equals
            // a base instance here, even when both fields agree.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InspectionEncoderSetup)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // The casts turn the enum and the uint into int, and unchecked keeps the
                // multiplication by 397 wrapping rather than throwing even under checked
                // compilation. For example, an identifier of 4294967295 becomes -1.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
