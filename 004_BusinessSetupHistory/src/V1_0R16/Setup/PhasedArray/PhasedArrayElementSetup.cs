/*
 * Identifies one transducer element by its number, two indexes and an enabled flag, with full
 * value semantics. The typed Equals, Equals(object), the hash code and the == and != operators all
 * use the same four fields compared exactly, so elements can serve as dictionary or set keys.
 */
using System;

namespace BusinessSetupHistory.V1_0R16.Setup.PhasedArray {
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup> {
        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        public bool Equals(PhasedArrayElementSetup other) {
            // This == resolves to the overloaded operator below; with other null it takes the null
            // branch there and returns true without calling back into this method.
            if (other == null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) && PrimaryIndex.Equals(other.PrimaryIndex) && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj) {
            return obj is PhasedArrayElementSetup setup && Equals(setup);
        }

        public override int GetHashCode() {
            // unchecked lets the multiply-by-397 and XOR chain wrap on overflow instead of
            // throwing in a checked build; every field that Equals compares feeds the hash.
            unchecked {
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2) {
            if (element1 is null || element2 is null) {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2) {
            if (element1 is null || element2 is null) {
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
    }
}
