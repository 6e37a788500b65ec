/*
 * Defines the volume that a total focusing method computation covers as three intervals (scan,
 * index and depth), each with a minimum, a step and a maximum. Equals compares all nine doubles
 * through Comparison.AreApproximatelyEqual and accepts only the exact runtime type. Clone returns
 * a member-wise copy.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup.TotalFocusingMethod
{
  public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
  {
    /// <summary>
    /// Nothing here checks that a minimum is not above its maximum or that a step is positive; any
    /// values are stored and compared as given.
    /// </summary>
    public double ScanOffsetIntervalMin;
    public double ScanOffsetIntervalStep;
    public double ScanoffsetIntervalMax;
    public double IndexOffsetIntervalMin;
    public double IndexOffsetIntervalStep;
    public double IndexOffsetIntervalMax;
    public double DepthOffsetIntervalMin;
    public double DepthOffsetIntervalStep;
    public double DepthOffsetIntervalMax;

    public bool Equals(TotalFocusingMethodComputationZoneSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin)
             && Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep)
             && Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax)
             && Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin)
             && Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep)
             && Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax)
             && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
             && Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep)
             && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // A subclass instance never equals a base instance here, because the runtime types must
      // match.
      return obj.GetType() == GetType() && Equals((TotalFocusingMethodComputationZoneSetup)obj);
    }

    public override int GetHashCode()
    {
      // Equality is approximate, so a constant keeps hash codes equal for equal objects.
      return 0;
    }

    public TotalFocusingMethodComputationZoneSetup Clone()
    {
      // Every field is a double, so this member-wise copy shares nothing with the original and can
      // be changed freely.
      return (TotalFocusingMethodComputationZoneSetup)MemberwiseClone();
    }
  }
}
