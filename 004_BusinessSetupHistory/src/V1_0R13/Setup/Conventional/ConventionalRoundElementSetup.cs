using System;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R13.Setup.Conventional
{
  /// <summary>
  /// Class defining the conventional round element setup
  /// </summary>
  public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
  {
    #region Public Members
    
    /// <summary>
    /// Element diameter in mm
    /// </summary>
    public double Diameter;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 round element setup instances
    /// </summary>
    public bool Equals(ConventionalRoundElementSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Diameter is the only value compared, and it uses the helper's tolerance.
      return Math.AreApproximatelyEqual(Diameter, other.Diameter);
    }

    /// <summary>
    /// Comparaison with object
    /// </summary>
    /// <returns></returns>
    public override bool Equals(object other)
    {
      // A null or an object of another type fails the cast and gives false.
      var otherAsType = other as ConventionalRoundElementSetup;
      return otherAsType != null && Equals(otherAsType);
    }

    /// <summary>
    /// Gets the hashcode representing the object
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
