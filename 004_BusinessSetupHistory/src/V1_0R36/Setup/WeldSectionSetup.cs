/*
 * Holds a single weld section height. Two sections are equal when their heights agree within
 * 1E-14, and an argument that is not a WeldSectionSetup compares unequal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup
{
  public class WeldSectionSetup : IEquatable<WeldSectionSetup>
  {
    public double Height;

    public bool Equals(WeldSectionSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return Comparison.AreApproximatelyEqual(Height, other.Height, 1E-14);
    }

    public override bool Equals(object other)
    {
      // The as cast turns other types and null into null, which the typed Equals rejects.
      return Equals(other as WeldSectionSetup);
    }

    public override int GetHashCode()
    {
      // Equality uses a tolerance on Height, so every instance shares one hash code.
      return 0;
    }
  }
}
