/*
 * Holds the angle and height of one angled weld section and treats two sections as equal when both
 * values lie within Comparison.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup
{
  [Serializable]
  public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
  {
    public double Angle;
    public double Height;

    #region Comparison
    public bool Equals(AngularWeldSectionSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Height is tested before Angle, so with && a height mismatch returns false without looking
      // at the angle.
      return Comparison.AreApproximatelyEqual(Height, other.Height, Comparison.DoublePrecision) &&
             Comparison.AreApproximatelyEqual(Angle, other.Angle, Comparison.DoublePrecision);
    }

    public override bool Equals(object other)
    {
      return Equals(other as AngularWeldSectionSetup);
    }

    public override int GetHashCode()
    {
      // Equality is approximate, so a constant keeps hash codes equal for equal objects.
      return 0;
    } 
    #endregion Comparison
  }
}
