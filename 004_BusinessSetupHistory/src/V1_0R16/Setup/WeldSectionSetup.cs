/*
 * Holds the height of one weld section; equality treats heights within 1e-14 of each other as the
 * same.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup {
    public class WeldSectionSetup : IEquatable<WeldSectionSetup> {
        public double Height;

        public bool Equals(WeldSectionSetup other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        public override bool Equals(object other) {
            // The as cast turns null or any other type into null, which the typed Equals rejects.
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode() {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
}
