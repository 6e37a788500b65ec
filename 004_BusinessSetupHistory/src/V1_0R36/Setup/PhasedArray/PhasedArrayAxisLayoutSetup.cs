/*
 * Describes the element layout along one axis of a phased array: a layout type, casing and element
 * dimensions, an element count and a reference point. Equals compares the enum and the count
 * exactly and each of the four double values through Comparison.AreApproximatelyEqual with a
 * tolerance of 1E-14, stopping at the first mismatch.
 */
using System;
using BusinessSetupHistory.V1_0R36.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup.PhasedArray
{
  public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
  {
    public PhasedArrayAxisLayoutType Type;
    public double CasingLength;
    public double ElementGap;
    public double ElementLength;
    public int ElementQuantity;
    public double ReferencePoint;

    public bool Equals(PhasedArrayAxisLayoutSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return Type.Equals(other.Type)
             && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1E-14)
             && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1E-14)
             && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1E-14)
             && ElementQuantity.Equals(other.ElementQuantity)
             && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1E-14);
    }

    public override bool Equals(object obj)
    {
      var o = obj as PhasedArrayAxisLayoutSetup;
      // Objects of other types fail the cast and compare unequal.
      return o != null && Equals(o);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
