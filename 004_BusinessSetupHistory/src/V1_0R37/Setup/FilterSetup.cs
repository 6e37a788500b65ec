/*
 * Describes a signal filter by type, lower and upper cutoff, center frequency and a TOFD
 * customization flag. Equals compares the frequencies with the default approximate comparison, and
 * GetHashCode mixes all five fields with the multiply-and-XOR pattern.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R37.Setup.Enums;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  public class FilterSetup: System.IEquatable<FilterSetup>
  {
    public FilterType Type;
    public double LowerCutoffFrequency;
    public double UpperCutoffFrequency;
    public double CenterFreq;
    public bool HasTofdCustomization;

    #region IEquatable Members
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

      // The frequencies use the Comparison overload without an explicit tolerance, and the type
      // and flag are compared exactly.
      return  Type == other.Type &&
              Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other. LowerCutoffFrequency) &&
              Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other. UpperCutoffFrequency) &&
              Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq)&&
              HasTofdCustomization.Equals(other.HasTofdCustomization);
    }
    public override bool Equals(object other)
    {
      return Equals(other as FilterSetup);
    }

    public override int GetHashCode()
    {
      // unchecked keeps the repeated multiply by 397 from throwing when the int overflows.
      unchecked
      {
        var hashCode = (int) Type;
        hashCode = (hashCode * 397) ^ LowerCutoffFrequency.GetHashCode();
        hashCode = (hashCode * 397) ^ UpperCutoffFrequency.GetHashCode();
        hashCode = (hashCode * 397) ^ CenterFreq.GetHashCode();
        hashCode = (hashCode * 397) ^ HasTofdCustomization.GetHashCode();
        return hashCode;
      }
    }
    #endregion
  }
}
