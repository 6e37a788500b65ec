/*
 * Binds an inspection axis to an encoder and gives the binding equality and a hash. Two bindings
 * match only when both the axis and the encoder identifier are identical.
 */
using System;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Binds one inspection axis to an encoder by its identifier.
    /// </summary>
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        #region Internal Variables

        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        #endregion

        #region IEquatable<InspectionEncoderSetup> methods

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

            // Both fields are integral, so they are compared exactly, with no tolerance.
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

            // The exact type check means a derived instance never equals a base instance, which
            // differs from the "as"-based overloads in the other setup classes.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            // The cast cannot fail, because the type check above has just confirmed the type.
            return Equals((InspectionEncoderSetup)obj);
        }

        /// <summary>
        /// Example: Axis 1 and EncoderIdentifier 3 give 397 ^ 3 = 398. Unchecked lets large
        /// identifiers wrap when cast and combined.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Casting a uint above int.MaxValue wraps to a negative number here, so 4294967295
                // becomes -1 before the xor.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
        #endregion
    }
}
