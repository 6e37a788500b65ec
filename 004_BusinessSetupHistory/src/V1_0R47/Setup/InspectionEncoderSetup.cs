using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Definition of the encoder input used for car translation (scan) and the one used
    /// for probe translation (index). When automatic detection is known, the configuration is sent at 0.
    /// </summary>
    public class InspectionEncoderSetup : System.IEquatable<InspectionEncoderSetup>
    {
        /// <summary>
        /// <para></para>
        /// Axis of the encoder. <para></para>
        /// </summary>
        public EncoderAxis Axis;
        
        /// <summary>
        /// <para></para>
        /// Reference to the identifier of the encoder. <para></para>
        /// </summary>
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

            // The exact runtime type is required, so a derived instance never matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For example, an axis with value 1 and identifier 2 give 397 ^ 2 = 399. Both
                // fields are compared exactly in Equals, so equal instances hash alike.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
