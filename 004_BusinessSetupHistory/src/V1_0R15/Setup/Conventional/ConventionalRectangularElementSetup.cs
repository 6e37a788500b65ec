using System;
using _Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R15.Setup.Conventional
{
  /// <summary>
  /// Class defining the rectangular element setup
  /// </summary>
  public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
  {
    #region Public Members

    /// <summary>
    /// Element length in mm
    /// </summary>
    public double Length;

    /// <summary>
    /// Element width in mm
    /// </summary>
    public double Width;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 rectangular element setups
    /// </summary>
    public bool Equals(ConventionalRectangularElementSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Length and width are compared within the helper's tolerance, so rounding left by a
      // conversion does not break equality.
      if (!_Math.AreApproximatelyEqual(Length, other.Length))
        return false;

      return _Math.AreApproximatelyEqual(Width, other.Width);
    }

    /// <summary>
    /// Compares 2 rectangular element setups to other object
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type fails the cast and gives false.
      var otherAsType = other as ConventionalRectangularElementSetup;
      return otherAsType != null && Equals(otherAsType);
    }

    /// <summary>
    /// Getss hashcode representing the object instance
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
