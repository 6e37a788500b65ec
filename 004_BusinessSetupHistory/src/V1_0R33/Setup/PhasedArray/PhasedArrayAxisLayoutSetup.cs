/*
 * Holds the layout of one array axis (type, casing and element sizes, element count and reference
 * point) and compares two layouts field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup.PhasedArray {
  public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup> {
    public PhasedArrayAxisLayoutType Type;
    public double CasingLength;
    public double ElementGap;
    public double ElementLength;
    public int ElementQuantity;
    public double ReferencePoint;

    public bool Equals(PhasedArrayAxisLayoutSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // Type and ElementQuantity must match exactly. Each of the four doubles goes through
      // Comparison.AreApproximatelyEqual with a 1e-14 argument instead of ==.
      return Type.Equals(other.Type)
             && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
             && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
             && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
             && ElementQuantity.Equals(other.ElementQuantity)
             && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
    }

    public override bool Equals(object obj) {
      var otherAxisLayoutSetup = obj as PhasedArrayAxisLayoutSetup;
      return otherAxisLayoutSetup != null && Equals(otherAxisLayoutSetup);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }
}
