/*
 * Describes a weld by its material, type, symmetry, four dimensions and four section setups for
 * fill, hot pass, land for cross penetration and root. The material and all four sections start as
 * fresh instances, so a new setup has no null there. Equals compares the two enums exactly, the
 * dimensions within 1E-14, and the nested setups through their own Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
{
  public class WeldSetup : IEquatable<WeldSetup>
  {
    public MaterialSetup Material = new MaterialSetup();
    public WeldType WeldType;
    public WeldSymmetry WeldSymmetry;
    public double Offset;
    public double HazWidth;
    public double CapWidth;
    public double CapHeight;
    public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
    public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
    public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
    public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

    public bool Equals(WeldSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Static object.Equals lets a nested field set to null on both sides compare equal, and on
      // one side only compare unequal.
      return Equals(Material, other.Material)
             && WeldType == other.WeldType
             && WeldSymmetry == other.WeldSymmetry
             && Comparison.AreApproximatelyEqual(Offset, other.Offset, 1E-14)
             && Comparison.AreApproximatelyEqual(HazWidth, other.HazWidth, 1E-14)
             && Comparison.AreApproximatelyEqual(CapWidth, other.CapWidth, 1E-14)
             && Comparison.AreApproximatelyEqual(CapHeight, other.CapHeight, 1E-14)
             && Equals(Fill, other.Fill)
             && Equals(HotPass, other.HotPass)
             && Equals(LandForCrossPenetration, other.LandForCrossPenetration)
             && Equals(Root, other.Root);
    }

    public override bool Equals(object other)
    {
      // Arguments of other types become null through the as cast and compare unequal.
      return Equals(other as WeldSetup);
    }

    public override int GetHashCode()
    {
      // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
      return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
    }
  }
}
