/*
 * Links an encoder axis to an encoder identifier and compares these links by exact value, with a
 * hash built from both fields.
 */
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class InspectionEncoderSetup : System.IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Axis == other.Axis
                   && EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An object of a derived type is never equal here, since the runtime types must be
            // identical.
            if (obj.GetType() != GetType()) return false;
            return Equals((InspectionEncoderSetup)obj);
        }

        /// <summary>
        /// For Axis value 1 and identifier 3 the hash is (1 * 397) ^ 3 = 398.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
