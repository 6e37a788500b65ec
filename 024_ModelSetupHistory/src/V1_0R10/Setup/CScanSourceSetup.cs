using System;
using ModelSetupHistory.V1_0R10.Setup.Enums;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for CScan Sources setup.
    /// Describes the configuration of a CScan.
    /// </summary>
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {

        /// <summary>
        /// Flag indicating whether to enable the CScan thickness or not.
        /// Set this flag to false to disable CScan thickness.
        /// </summary>
        public bool IsThickness;

        /// <summary>
        /// Flag indicating whether to enable the CScan position or not.
        /// Set this flag to false to disable CScan position.
        /// </summary>
        public bool IsPosition;

        /// <summary>
        /// Flag indicating whether to enable the CScan amplitude or not.
        /// Set this flag to false to disable the amplitude of the selected gate or threshold.
        /// </summary>
        public bool IsAmplitude;

        /// <summary>
        /// Selected gate used for CScan
        /// </summary>
        public GateID? Gate;
        

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
        public bool Equals(CScanSourceSetup other)
        {
            // A null argument never matches.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Gate is nullable: no selected gate (null) matches only another null.
            return (IsThickness == other.IsThickness) &&
                   (IsPosition == other.IsPosition) &&                   
                   (IsAmplitude == other.IsAmplitude) &&
                   (Gate == other.Gate);
        }

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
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

            // The runtime types must be identical, so a derived type never matches here.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CScanSourceSetup)obj);
        }

        /// <summary>
        /// Computes the hash code for this setup.
		/// </summary>
		/// <remarks>
        /// You can use this method for inserting setups in a collection such as a hash table.
		/// </remarks>
        public override int GetHashCode()
        {
            // Worked example: true, false, false and a null Gate give 1, then 397, then 157609,
            // then 62570773.
            unchecked
            {
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Performs a deep copy of this setup.
        /// </summary>
        public CScanSourceSetup Clone()
        {
            // All four fields are value types, so this copy shares nothing with the original.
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
