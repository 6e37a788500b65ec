/*
 * Links an encoder axis to an encoder identifier and compares two such links exactly on both
 * fields. EncodingSetup sorts lists of these by Axis before comparing them. The untyped Equals
 * also requires the same runtime type.
 */
using System;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        #region Members

        public EncoderAxis Axis;
        public uint EncoderIdentifier;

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

            return (Axis == other.Axis) &&
                   (EncoderIdentifier == other.EncoderIdentifier);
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
        /// For example, an Axis with value 1 and identifier 2 give (1 * 397) ^ 2 = 399. An
        /// identifier above int.MaxValue wraps to a negative int in the unchecked cast.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)Axis;
                hashCode = (hashCode * 397) ^ (int)EncoderIdentifier;
                return hashCode;
            }
        }
        #endregion
    }
}
