/*
 * Holds one sizing point as a time and a value; two points are equal when both doubles match under
 * the two-argument Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup
{
  public class SizingPointSetup : IEquatable<SizingPointSetup>
  {
    public double Time;
    public double Value;

    public bool Equals(SizingPointSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Value, other.Value);
    }

    public override bool Equals(object obj)
    {
      // An argument that is not a SizingPointSetup becomes null and so compares unequal.
      return Equals(obj as SizingPointSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
