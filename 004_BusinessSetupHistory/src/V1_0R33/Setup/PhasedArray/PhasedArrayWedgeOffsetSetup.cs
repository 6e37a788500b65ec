/*
 * Holds three offset values and compares them one by one.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup.PhasedArray {
  public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup> {
    public double Primary;
    public double Secondary;
    public double Tertiary;

    public bool Equals(PhasedArrayWedgeOffsetSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // Here the two-argument overload is used, not the 1e-14 argument that the other setups pass.
      return Comparison.AreApproximatelyEqual(this.Primary, other.Primary) &&
             Comparison.AreApproximatelyEqual(this.Secondary, other.Secondary) &&
             Comparison.AreApproximatelyEqual(this.Tertiary, other.Tertiary);
    }

    public override bool Equals(object obj) {
      var otherWedgeOffset = obj as PhasedArrayWedgeOffsetSetup;
      return otherWedgeOffset != null && Equals(otherWedgeOffset);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }
}
