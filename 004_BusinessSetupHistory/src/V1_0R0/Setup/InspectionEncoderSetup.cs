/*
 * Pairs an encoder axis with an encoder identifier and compares the two fields exactly.
 */
using System;
using BusinessSetupHistory.V1_0R0.Setup.Enums;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so a derived instance never equals a base one
            // through this overload, though the typed Equals makes no type check.
            if (obj.GetType() != GetType())
                return false;
            return Equals((InspectionEncoderSetup)obj);
        }

        /// <summary>
        /// For example, an axis whose numeric value is 1 and identifier 5 hash to 397 ^ 5 = 392.
        /// </summary>
        public override int GetHashCode() => ((int)Axis * 397) ^ (int)EncoderIdentifier;
    }
}
