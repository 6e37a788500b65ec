/*
 * Holds two acquisition rates and an interleave flag, and compares two settings by value: the
 * rates must agree within BusinessSetup.DoublePrecision and the flag must match exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R34.Setup
{
  public class AcquisitionSettingsSetup : IEquatable<AcquisitionSettingsSetup>
  {
    public double Rate;

    public double AppliedRate;

    public bool InterleaveEnabled;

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
      return Rate.AreApproximatelyEqual(other.Rate, BusinessSetup.DoublePrecision) && 
             AppliedRate.AreApproximatelyEqual(other.AppliedRate, BusinessSetup.DoublePrecision) && 
             InterleaveEnabled == other.InterleaveEnabled;
    }

    public override bool Equals(object other)
    {
      // Null or any object that is not an AcquisitionSettingsSetup casts to null here and so
      // compares unequal.
      return Equals(other as AcquisitionSettingsSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
