using System;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// Links an encoder axis to an encoder from the configuration. Equality and hash use only these
    /// two fields.
    /// </summary>
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        // The encoder axis
        public EncoderAxis Axis;
        // the identifier of the used encoder (same as in the configuration)
        public uint EncoderIdentifier;

        /// <summary>
        /// Compares Inspection encoder properties
        /// </summary>
        /// <param name="other"> Object to compare with</param>
        /// <returns>True if all of the public properties are equals in the setup object</returns>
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

            return Axis == other.Axis &&
                   EncoderIdentifier == other.EncoderIdentifier;
        }

        /// <summary>
        /// Compare two InspectionEncoder for equality
        /// </summary>
        /// <param name="obj">Instance to compare to</param>
        /// <returns>True if is same, false otherwise.</returns>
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
            // The exact type check keeps an instance of a derived type from equalling a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((InspectionEncoderSetup)obj);
        }

        /// <summary>
        /// Get HashCode of InspectionEncoder
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The uint identifier is reinterpreted as int, and unchecked lets the multiply
                // wrap instead of throwing.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
