using System;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R14.Setup.PhasedArray
{
  /// <summary>
  /// Class defining the phased array wedge offsets
  /// </summary>
  public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
  {
    #region Public Members

    /// <summary>
    /// Wedge Primary Offset
    /// </summary>
    public double Primary;
    /// <summary>
    /// Wedge Secondary offset
    /// </summary>
    public double Secondary;
    /// <summary>
    /// Wedge Tertiary offset
    /// </summary>
    public double Tertiary;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 wedge offset objet instances
    /// </summary>
    public bool Equals(PhasedArrayWedgeOffsetSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // All three offsets are compared within the helper's tolerance, so small rounding
      // differences left by a conversion do not make offsets unequal.
      if (!Math.AreApproximatelyEqual(Primary, other.Primary))
        return false;

      if (!Math.AreApproximatelyEqual(Secondary, other.Secondary))
        return false;

      if (!Math.AreApproximatelyEqual(Tertiary, other.Tertiary))
        return false;

      return true;
    }

    /// <summary>
    /// Compares 2 wedge offset objet instances
    /// </summary>
    public override bool Equals(object obj)
    {
      var otherAsThisType = obj as PhasedArrayWedgeOffsetSetup;
      // A null or an object of another type fails the cast and gives false.
      return otherAsThisType != null && Equals(otherAsThisType);
    }


    /// <summary>
    /// Gets the hash code representing the object instance
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
