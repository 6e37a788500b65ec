/*
 * Binds an inspection axis to an encoder by identifier; two bindings are equal only when both the
 * axis and the identifier match exactly.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using Enums;

    /// <summary>
    /// Contains the axis type and the corresponding encoder context.
    /// </summary>
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        #region Members

        /// <summary>
        /// EncodingSetup sorts its bindings by this value before comparing them.
        /// </summary>
        public EncoderAxis Axis;

        public uint EncoderIdentifier;
        #endregion Members

        #region IEquatable
        public bool Equals(InspectionEncoderSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return this.Axis == other.Axis && this.EncoderIdentifier.Equals(other.EncoderIdentifier);
        }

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
            // The exact type test keeps a derived-class instance from equaling a base
            // InspectionEncoderSetup.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return this.Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            // Both inputs are what Equals compares, so equal bindings always hash alike. Example:
            // an axis whose enum value is 1 with identifier 2 gives 397 ^ 2 = 399.
            return ((int)this.Axis * 397) ^ (int)this.EncoderIdentifier;
        }
        #endregion IEquatable
    }
}
