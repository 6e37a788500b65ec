using System;
using ModelSetupHistory.V1_0R4.Setup.Enums;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// CScanSourceSetup representation.
    /// </summary>
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        #region Serialized Attributes

        /// <summary>
        /// Determines if thickness is shown or hidden.
        /// </summary>
        public bool IsThickness;

        /// <summary>
        /// Determines if position is shown or hidden.
        /// </summary>
        public bool IsPosition;

        /// <summary>
        /// Determines if amplitude is shown or hidden.
        /// </summary>
        public bool IsAmplitude;

        /// <summary>
        /// Gate identifier.
        /// </summary>
        public GateID? Gate;

        #endregion

        #region IEquatable

        /// <summary>
        /// Determines whether the specified object is equal to the current object, using all serialized parameters.
        /// </summary>
        public bool Equals(CScanSourceSetup other)
        {
            // A null argument is never equal.
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Gate is nullable, so two unset gates compare equal and an unset gate never equals a
            // set one.
            return IsThickness == other.IsThickness
                   && IsPosition == other.IsPosition
                   && IsAmplitude == other.IsAmplitude
                   && Gate == other.Gate;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object, using all serialized parameters.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Requires the exact runtime type, so a derived instance never equals a base one.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((CScanSourceSetup)obj);
        }

        /// <summary>
        /// Hash Code Calculation, using all serialized parameters.
        /// </summary>
        public override int GetHashCode()
        {
            // Wraps on overflow instead of throwing.
            unchecked
            {
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                // An unset Gate hashes to 0. For example, IsThickness true with everything else
                // false or unset gives ((1 * 397) * 397) * 397 = 62570773.
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Method to get a deep copy of the object.
        /// </summary>
        public CScanSourceSetup Clone()
        {
            // All fields are value types or nullable value types, so this copy shares nothing.
            return new CScanSourceSetup
            {
                IsThickness = IsThickness,
                IsPosition = IsPosition,
                IsAmplitude = IsAmplitude,
                Gate = Gate
            };
        }
        #endregion
    }
}
