/*
 * Pairs an inspection axis with an encoder identifier and compares both exactly.
 */
using System;
using BusinessSetupHistory.V1_0R28.Setup.Enums;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
    {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;
        public bool Equals(InspectionEncoderSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return
                Axis == other.Axis &&
                EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Different runtime types never compare equal, even when both fields match.
            if (obj.GetType() != GetType()) { return false; }

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: an Axis whose value is 1 with identifier 2 gives 397 ^ 2 = 399. The
                // unchecked block lets large identifiers wrap when cast to int.
                return ((int)Axis * 397) ^ (int)EncoderIdentifier;
            }
        }
    }
}
