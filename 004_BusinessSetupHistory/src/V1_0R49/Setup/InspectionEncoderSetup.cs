/*
 * Links one inspection axis to an encoder identifier. EncodingSetup sorts these by Axis and
 * compares them pairwise with this exact Equals.
 */
using System;
using BusinessSetupHistory.V1_0R49.Setup.Enums;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        #region Comparison

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: an Axis whose underlying value is 1 with encoder 3 gives (1*397)^3 =
                // 398. Casting the uint identifier to int turns values above int.MaxValue into
                // negative numbers.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }

        #endregion
    }
}
