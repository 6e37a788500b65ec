/*
 * Links an inspection axis to an encoder by identifier; two links are equal when both values match
 * exactly.
 */
using System;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup> {
        public EncoderAxis Axis;
        public uint EncoderIdentifier;

        public bool Equals(InspectionEncoderSetup other) {
            if (ReferenceEquals(null, other)) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            return this.Axis == other.Axis &&
                   this.EncoderIdentifier == other.EncoderIdentifier;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // The runtime types must match exactly, so a subclass instance is never equal to a
            // plain one.
            if (obj.GetType() != this.GetType()) {
                return false;
            }

            return Equals((InspectionEncoderSetup)obj);
        }

        public override int GetHashCode() {
            unchecked {
                // Casts the axis and the uint identifier to int and mixes them; unchecked lets
                // both the product and a large identifier's cast wrap instead of throwing.
                return ((int)this.Axis * 397) ^ (int)this.EncoderIdentifier;
            }
        }
    }
}
