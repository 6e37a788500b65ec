using System;
using Math =  BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R15.Setup.Conventional
{
  /// <summary>
  /// Class defining the Conventional wedge offsets
  /// </summary>
  public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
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
    /// Wedge tertiary offset
    /// </summary>
    public double Tertiary;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 wedge offset objet instances
    /// </summary>
    public bool Equals(ConventionalWedgeOffsetSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Each offset is compared within the helper's tolerance, and the first mismatch returns
      // false.
      if (!Math.AreApproximatelyEqual(Primary, other.Primary))
        return false;

      if (!Math.AreApproximatelyEqual(Secondary, other.Secondary))
        return false;

      return Math.AreApproximatelyEqual(Tertiary, other.Tertiary);
    }

    /// <summary>
    /// Compares 2 wedge offset objet instances
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type fails the cast and gives false.
      var otherAsThisType = other as ConventionalWedgeOffsetSetup;
      return otherAsThisType != null && Equals(otherAsThisType);
    }


    /// <summary>
    /// Implementation of GetHashCode
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
