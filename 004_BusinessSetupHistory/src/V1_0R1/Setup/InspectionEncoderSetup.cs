/*
 * Links an encoder axis to an encoder identifier and compares two links by exact equality of both
 * fields.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R1.Setup.Enums;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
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

            return Axis == other.Axis &&
                   EncoderIdentifier == other.EncoderIdentifier;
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
            
            // Requires the exact same runtime type, so a derived instance never equals a base one.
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
                // Combines both fields as an int. For example, Axis 1 with identifier 2 gives 397
                // ^ 2 = 399; identifiers above int.MaxValue wrap to negative values under
                // unchecked.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
