/*
 * Describes one total focusing method context by its identifier, scan and index offsets, a depth
 * interval and a gain offset. Equals compares the identifier exactly and the five doubles through
 * Comparison.AreApproximatelyEqual, and the object overload requires the exact runtime type. Clone
 * makes a member-wise copy, which shares nothing because every field is a value type.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup.TotalFocusingMethod
{
  public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
  {
    public int Identifier;
    public double ScanOffset;
    public double IndexOffset;
    public double DepthOffsetIntervalMin;
    public double DepthOffsetIntervalMax;
    public double GainOffset;

    public bool Equals(TotalFocusingMethodContextSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Identifier is checked first, so contexts with different identifiers fail before any
      // tolerance test runs.
      return Identifier == other.Identifier
             && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
             && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
             && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
             && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
             && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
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

      // Requiring equal GetType results keeps a subclass instance from equalling a base one in
      // either direction.
      return obj.GetType() == GetType() && Equals((TotalFocusingMethodContextSetup)obj);
    }

    public override int GetHashCode()
    {
      // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
      return Identifier.GetHashCode();
    }

    public TotalFocusingMethodContextSetup Clone()
    {
      return (TotalFocusingMethodContextSetup)MemberwiseClone();
    }
  }
}
