/*
 * Links an encoder axis to the identifier of the encoder assigned to it. Both equality and the
 * hash use both fields exactly.
 */
using System;

using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-11.
    /// </summary>
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;

            // The exact runtime type check keeps a derived-class instance from being equal to a
            // base instance through this overload.
            if (obj.GetType() != GetType()) return false;

            return Equals((InspectionEncoderSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The uint identifier is cast to int inside unchecked, so values above
                // int.MaxValue wrap to negative numbers instead of throwing.
                return ((int) Axis * 397) ^ (int) EncoderIdentifier;
            }
        }
    }
}
