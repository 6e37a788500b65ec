using System;
using ModelSetupHistory.V1_0R15.Setup.Enums;

namespace ModelSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// Source of one C-scan. The three source flags are stored independently of one another, and
    /// Gate is nullable.
    /// </summary>
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        /// <summary>
        /// C-scan uses thickness as source.
        /// </summary>
        public bool IsThickness;

        /// <summary>
        /// C-scan uses position as source.
        /// </summary>
        public bool IsPosition;

        /// <summary>
        /// C-scan uses amplitude as source.
        /// </summary>
        public bool IsAmplitude;

        /// <summary>
        /// Gate for thickness or amplitude source; ignored for position source.
        /// </summary>
        public GateID? Gate;

        #region IEquatable

        /// <summary>
        /// Determines whether the specified <see cref="CScanSourceSetup" /> is equal to the current <see
        /// cref="CScanSourceSetup" />.
        /// </summary>
        /// <param name="other">The other CScanSourceSetup to check for equality.</param>
        /// <returns><c>true</c> if this CScanSourceSetup equals the specified CScanSourceSetup; otherwise, <c>false</c>.</returns>
        public bool Equals(CScanSourceSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An unset Gate equals only another unset Gate. Gate is compared even for a position
            // source, where its summary says it is ignored. Two position sources with different
            // stale gates are therefore unequal.
            return IsThickness == other.IsThickness &&
                   IsPosition == other.IsPosition &&
                   IsAmplitude == other.IsAmplitude &&
                   Gate == other.Gate;
        }

        /// <summary>
        /// Determines whether the specified <see cref="CScanSourceSetup" /> is equal to the current <see
        /// cref="CScanSourceSetup" />.
        /// </summary>
        /// <param name="obj">The other object to check for equality.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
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

            // An exact runtime type match is required, so a derived instance never equals a base
            // one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CScanSourceSetup)obj);
        }

        /// <summary>
        /// Returns a hash code for this object
        /// </summary>
        /// <returns>The hash code for the current object</returns>
        public override int GetHashCode()
        {
            // Booleans hash to 1 or 0, and a null Gate hashes to 0. Example: with only IsThickness
            // true, the steps give 1, 397, 157609 and finally 62570773. unchecked lets larger
            // values wrap.
            unchecked
            {
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>Deep copy of this instance</returns>
        public CScanSourceSetup Clone()
        {
            // Every field is a value or a nullable value, so the copy shares nothing.
            return new CScanSourceSetup
            {
                IsThickness = IsThickness,
                IsPosition = IsPosition,
                IsAmplitude = IsAmplitude,
                Gate = Gate
            };
        }
    }
}
