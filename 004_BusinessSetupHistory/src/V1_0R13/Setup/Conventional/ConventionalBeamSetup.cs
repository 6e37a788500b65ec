using System;

namespace BusinessSetupHistory.V1_0R13.Setup.Conventional
{
  /// <summary>
  /// Class defining the conventional beam setup
  /// </summary>
  public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
  {
    #region Public Members

    /// <summary>
    /// Refracted angle
    /// </summary>
    public double RefractedAngle;

    /// <summary>
    /// Primary offset
    /// </summary>
    public double PrimaryOffset;

    /// <summary>
    /// Secondary offset
    /// </summary>
    public double SecondaryOffset;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 conventional beam setups
    /// </summary>
    public bool Equals(ConventionalBeamSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // These doubles are compared exactly with double.Equals, without any tolerance. This also
      // makes NaN equal to NaN.
      if (!RefractedAngle.Equals(other.RefractedAngle))
        return false;

      if (!PrimaryOffset.Equals(other.PrimaryOffset))
        return false;

      return SecondaryOffset.Equals(other.SecondaryOffset);
    }

    /// <summary>
    /// Compares 2 setup objects
    /// </summary>
    public override bool Equals(object obj)
    {
      // A null or an object of another type becomes null after the cast and yields false.
      return Equals(obj as ConventionalBeamSetup);
    }

    /// <summary>
    /// HashCode implementation
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
