/*
 * Describes a counterbore by type and slope offset, width and height. Equals compares the type
 * exactly and the three doubles with a 1e-14 tolerance.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R37.Setup.Enums;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  public class CounterboreSetup : System.IEquatable<CounterboreSetup>
  {
    public CounterboreType Type;
    public double SlopeOffset;
    public double SlopeWidth;
    public double SlopeHeight;

    #region IEquatable Members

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
             Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, 1e-14) &&
             Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, 1e-14) &&
             Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, 1e-14);
    }

    public override bool Equals(object other)
    {
      return Equals(other as CounterboreSetup);
    }

    public override int GetHashCode()
    {
      // Hashes only Type, the one field Equals compares exactly. Two counterbores that match
      // approximately therefore always share a hash.
      return Type.GetHashCode();
    }

    #endregion
  }
}
