using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup
{
  /// <summary>
  /// Slope geometry of a counterbore. Type must match exactly, and the three slope values must each
  /// match within Comparison.DoublePrecision.
  /// </summary>
  [Serializable]
  public class CounterboreSetup : IEquatable<CounterboreSetup>
  {
    public CounterboreType Type;
    public double SlopeOffset; // the axial distance between the start of the weld and the start of the slope (because the start of the slope could be before the start of the weld).
    public double SlopeWidth; // the horizontal length of the slope
    public double SlopeHeight; // the vertical height of the slope

    #region Comparison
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

      return Type == other.Type &&
             Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, Comparison.DoublePrecision) &&
             Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, Comparison.DoublePrecision) &&
             Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, Comparison.DoublePrecision);
    }

    public override bool Equals(object other)
    {
      return Equals(other as CounterboreSetup);
    }

    public override int GetHashCode()
    {
      return Type.GetHashCode();
    } 
    #endregion Comparison
  }
}
