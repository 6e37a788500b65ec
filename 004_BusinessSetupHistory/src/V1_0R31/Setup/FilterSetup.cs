/*
 * Holds a group's filter type, cutoff and center frequencies and its HasTofdCustomization flag;
 * ContextGroupSetup compares it as one value.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup
{
  [Serializable]
  public class FilterSetup : IEquatable<FilterSetup>
  {
    #region Members
    public FilterType Type;
    public double LowerCutoffFrequency;
    public double UpperCutoffFrequency;
    public double CenterFreq;
    public bool HasTofdCustomization;
    #endregion

    #region Equals method
    public bool Equals(FilterSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // The three frequencies use the two-argument AreApproximatelyEqual overload, without the
      // explicit Comparison.DoublePrecision passed elsewhere. Type and the flag must match
      // exactly.
      return
        Type == other.Type &&
        Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
        Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
        Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
        HasTofdCustomization.Equals(other.HasTofdCustomization);
    }

    public override bool Equals(object other)
    {
      return Equals(other as FilterSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    #endregion
  }
}
