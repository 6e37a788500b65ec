/*
 * Links an encoder axis to an encoder identifier, with exact value equality on both.
 * Equals(object) also requires the same runtime type.
 */
using System;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;

        public uint EncoderIdentifier;

        #region Equality and hashing

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return
                Axis == other.Axis &&
                EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != this.GetType())
                return false;

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: Axis 1 and identifier 5 give (1 * 397) ^ 5 = 392. The unchecked block
                // lets large identifiers wrap when they are cast to int.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }

        #endregion
    }
}
