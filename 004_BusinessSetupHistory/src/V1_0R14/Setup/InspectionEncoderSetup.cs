/*
 * Binds an encoder axis to an encoder identifier, and Equals requires both to match exactly.
 * MechanicalSetup sorts lists of these by Axis before comparing them.
 */
using BusinessSetupHistory.V1_0R14.Setup.Enums;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class InspectionEncoderSetup : System.IEquatable<InspectionEncoderSetup>
    {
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

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }

        #region Object Overrides

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: Axis 1 and EncoderIdentifier 2 give (1 × 397) ^ 2 = 399.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
        #endregion
    }
}
