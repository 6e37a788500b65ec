/*
 * Links an encoder axis to an encoder identifier, and treats two links as equal when both the axis
 * and the identifier match.
 */
using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Inspection encoder to store the association between encoder axis and encoder configurations.
    /// </summary>
    public class InspectionEncoderSetup : System.IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return Axis == other.Axis &&
                EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            if (obj.GetType() != GetType()) { return false; }

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            // Under unchecked, an identifier above int.MaxValue wraps to a negative int. If Axis
            // casts to 1 and the identifier is 5, the hash is 397 ^ 5 = 392.
            unchecked { return ((int)Axis * 397) ^ (int)EncoderIdentifier; }
        }
    }
}
