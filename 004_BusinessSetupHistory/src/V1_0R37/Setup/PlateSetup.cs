/*
 * Describes a plate: its material, thickness, length, width, optional weld and counterbores, and
 * compares plates by value. The dimensions are compared with a 1e-14 tolerance and the
 * counterbores in stored order.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  public class PlateSetup: System.IEquatable<PlateSetup>
  {
    public MaterialSetup Material = new MaterialSetup();
    public double Thickness;
    public double Length;
    public double Width;
    public WeldSetup Weld;
    public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

    #region IEquatable Members
    public bool Equals(PlateSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return  Equals(Material, other.Material) && 
              Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14)&&
              Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)&&
              Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)&& 
              Equals(Weld, other.Weld)&&
              Counterbores.SequenceEqual(other.Counterbores);
    }
    public override bool Equals(object other)
    {
      return Equals(other as PlateSetup);
    }

    public override int GetHashCode()
    {
      // Hashes only the counterbore count, which Equals also checks through SequenceEqual, so
      // equal plates always hash alike. A null list hashes to 0.
      return Counterbores == null ? 0 : Counterbores.Count;
    }
    #endregion
  }
}
