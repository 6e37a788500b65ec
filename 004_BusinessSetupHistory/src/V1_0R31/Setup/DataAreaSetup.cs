/*
 * Describes the scan and index extent and resolution of the acquired data area. Two areas are
 * equal when all six values lie within Comparison.DoublePrecision, and an area can copy itself.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup
{
  [Serializable]
  public class DataAreaSetup : IEquatable<DataAreaSetup>
  {
    public double ScanStart;
    public double ScanEnd;
    public double ScanResolution;
    public double IndexStart;
    public double IndexEnd;
    public double IndexResolution;

    #region Comparison
    public bool Equals(DataAreaSetup other)
    {
      if (other == null)
      {
        return false;
      }

      return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, Comparison.DoublePrecision) &&
             Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, Comparison.DoublePrecision) &&
             Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, Comparison.DoublePrecision) &&
             Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, Comparison.DoublePrecision) &&
             Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, Comparison.DoublePrecision) &&
             Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, Comparison.DoublePrecision);
    }

    public override bool Equals(object other)
    {
      return Equals(other as DataAreaSetup);
    }

    public override int GetHashCode()
    {
      // A constant keeps equal areas on equal hash codes under tolerance-based equality, at the
      // price of putting every area in the same hash bucket.
      return 0;
    } 
    #endregion Comparison

    public DataAreaSetup Clone()
    {
      // MemberwiseClone is enough here because every field is a double, so the copy shares nothing
      // with the original.
      return MemberwiseClone() as DataAreaSetup;
    }
  }
}
