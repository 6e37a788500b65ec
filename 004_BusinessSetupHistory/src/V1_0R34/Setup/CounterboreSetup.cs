/*
 * Describes a counterbore by its type and its slope offset, width and height, compared with the
 * type exact and the slope values within BusinessSetup.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

namespace BusinessSetupHistory.V1_0R34.Setup
{
  public class CounterboreSetup : IEquatable<CounterboreSetup>
  {
    public CounterboreType Type;

    public double SlopeOffset;

    public double SlopeWidth;

    public double SlopeHeight;

    public bool Equals(CounterboreSetup other)
    {
      if (other == null)
      {
        return false;
      }
      if (ReferenceEquals(this, other))
      {
        return true;
      }
      return Type == other.Type && SlopeOffset.AreApproximatelyEqual(other.SlopeOffset, BusinessSetup.DoublePrecision) && SlopeWidth.AreApproximatelyEqual(other.SlopeWidth, BusinessSetup.DoublePrecision) &&
             SlopeHeight.AreApproximatelyEqual(other.SlopeHeight, BusinessSetup.DoublePrecision);
    }

    public override bool Equals(object other)
    {
      return Equals(other as CounterboreSetup);
    }

    public override int GetHashCode()
    {
      // Only Type feeds the hash because it is the one field Equals compares exactly; the slope
      // values may differ slightly between equal instances.
      return Type.GetHashCode();
    }
  }
}
