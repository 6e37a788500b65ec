/*
 * Holds a weld section's angle and height, and treats two sections as equal when both values agree
 * within BusinessSetup.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R34.Setup
{
  public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
  {
    public double Angle;

    public double Height;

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
      return Height.AreApproximatelyEqual(other.Height, BusinessSetup.DoublePrecision) && Angle.AreApproximatelyEqual(other.Angle, BusinessSetup.DoublePrecision);
    }

    public override bool Equals(object other)
    {
      // Null or any other type turns into a null argument here, which the typed Equals rejects.
      return Equals(other as AngularWeldSectionSetup);
    }
    
    public override int GetHashCode()
    {
      // Equality is approximate, so a constant keeps hash codes equal for equal objects.
      return 0;
    }
  }
}
