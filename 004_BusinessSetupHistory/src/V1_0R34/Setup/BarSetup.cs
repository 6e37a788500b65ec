/*
 * Describes a bar specimen by radius, length, material and scan orientation, and compares bars
 * field by field with the radius and length matched within BusinessSetup.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

namespace BusinessSetupHistory.V1_0R34.Setup
{
  public class BarSetup : IEquatable<BarSetup>
  {
    public double Radius;

    public double Length;
    
    public MaterialSetup Material = new MaterialSetup();

    public ScanOrientation ScanOrientation;

    public bool Equals(BarSetup other)
    {
      if (other == null)
      {
        return false;
      }
      if (ReferenceEquals(this, other))
      {
        return true;
      }
      // The static Equals treats two null materials as equal and a single null as unequal;
      // otherwise it defers to the material's own Equals.
      return Equals(Material, other.Material) && Radius.AreApproximatelyEqual(other.Radius, BusinessSetup.DoublePrecision) && Length.AreApproximatelyEqual(other.Length, BusinessSetup.DoublePrecision) && ScanOrientation == other.ScanOrientation;
    }

    public override bool Equals(object other)
    {
      return Equals(other as BarSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
