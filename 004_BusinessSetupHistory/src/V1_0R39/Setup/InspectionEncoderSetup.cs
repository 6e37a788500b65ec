using BusinessSetupHistory.V1_0R39.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Setup details relative to encoders.
    /// </summary>
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        #region Properties

        /// <summary>
        /// The axis the encoder corresponds to.
        /// </summary>
        public EncoderAxis Axis;

        /// <summary>
        /// The encoder identifier.
        /// </summary>
        public UInt32 EncoderIdentifier;
        #endregion

        #region Equality

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">The other object.</param>
        /// <returns>True if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(InspectionEncoderSetup other)
        {
            // A null other is never equal. The reference check skips the field comparison when
            // both sides are the same object.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Axis == other.Axis &&
                   EncoderIdentifier == other.EncoderIdentifier;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the current object is equal to the object parameter; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so an instance of a derived type never equals
            // a base instance through this overload.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((InspectionEncoderSetup)obj);
        }

        /// <summary>
        /// Service hash function.
        /// </summary>
        /// <returns>A hash code for the current object that is suited for indexing.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before each XOR spreads the axis into higher bits. For
                // example, Axis 1 and identifier 2 give 1*397 ^ 2 = 399. unchecked lets the
                // multiply wrap instead of throwing.
                var hashCode = (int)Axis;

                // An identifier above Int32.MaxValue becomes negative when cast to int, which is
                // harmless for hashing.
                hashCode = (hashCode * 397) ^ (int)EncoderIdentifier;

                return hashCode;
            }
        }
        #endregion
    }
}
