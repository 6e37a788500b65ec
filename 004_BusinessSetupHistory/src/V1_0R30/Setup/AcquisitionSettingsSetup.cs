/*
 * Holds acquisition rate settings and compares two instances by value: both rates within a
 * tolerance and the interleave flag exactly. The Serializable attribute lets instances go through
 * runtime serialization.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup
{
  [Serializable]
  public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
  {
    public double Rate;

    /// <summary>
    /// Rate used by the FMC
    /// </summary>
    public double AppliedRate;

    /// <summary>
    /// InterleaveEnabled parameter sent to the FMC using RateManager
    /// </summary>
    public bool InterleaveEnabled;

    #region Comparison
    public bool Equals(AcquisitionSettingsSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Both doubles are matched within the Comparison.DoublePrecision tolerance rather than
      // exactly; the && chain stops at the first mismatch.
      return Comparison.AreApproximatelyEqual(Rate, other.Rate, Comparison.DoublePrecision) &&
        Comparison.AreApproximatelyEqual(AppliedRate, other.AppliedRate, Comparison.DoublePrecision) &&
        InterleaveEnabled == other.InterleaveEnabled;
    }

    public override bool Equals(object other)
    {
      // `as` turns null or any other type into null, which the typed overload reports as unequal.
      return Equals(other as AcquisitionSettingsSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }    
    #endregion Comparison
  }
}
