/*
 * Holds a bar's material, radius and length plus its scan orientation, and compares two bars by
 * value, with Radius and Length matched within Comparison.DoublePrecision rather than exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup
{
  [Serializable]
  public class BarSetup : IEquatable<BarSetup>
  {
    /// <summary>
    /// A bar created with new starts with its own MaterialSetup instance, so its material is not
    /// null until something replaces it.
    /// </summary>
    public MaterialSetup Material = new MaterialSetup();
    public double Radius;
    public double Length;
    public ScanOrientation ScanOrientation;

    #region Comparison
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

      // Static object.Equals returns true when both materials are null and false when only one is.
      // Otherwise it calls the MaterialSetup Equals.
      return Equals(Material, other.Material) &&
             Comparison.AreApproximatelyEqual(Radius, other.Radius, Comparison.DoublePrecision) &&
             Comparison.AreApproximatelyEqual(Length, other.Length, Comparison.DoublePrecision) &&
             ScanOrientation == other.ScanOrientation;
    }

    /// <summary>
    /// Any argument that is not a BarSetup becomes null through as, and the typed Equals then
    /// returns false.
    /// </summary>
    public override bool Equals(object other)
    {
      return Equals(other as BarSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    } 
    #endregion Comparison
  }
}
