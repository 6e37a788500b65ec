using System;
using Math = BaseUtil.Net.Math.Comparison;
namespace BusinessSetupHistory.V1_0R14.Setup.Outputs
{
  /// <summary>
  /// Class that defines the element output setup
  /// </summary>
  public class ElementOutputSetup : IEquatable<ElementOutputSetup>
  {
    #region Public Members

    /// <summary>
    /// Element Delay
    /// </summary>
    public double Delay;

    /// <summary>
    /// Element Index
    /// </summary>
    public int Index;

    /// <summary>
    /// Element state
    /// </summary>
    public int State;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 element output setup
    /// </summary>
    public bool Equals(ElementOutputSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Delay is compared within the helper's tolerance, while Index and State must match exactly.
      if (!Math.AreApproximatelyEqual(Delay, other.Delay))
        return false;

      if (Index != other.Index)
        return false;

      return State == other.State;
    }

    /// <summary>
    /// Comparison object support
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type becomes null after the cast and yields false.
      return Equals(other as ElementOutputSetup);
    }

    /// <summary>
    /// GetHashCode implementation
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
