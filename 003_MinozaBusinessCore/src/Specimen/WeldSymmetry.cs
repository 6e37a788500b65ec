namespace Minoza.BusinessCore.Specimen
{
  /// <summary>
  /// The left and right side of the weld may be described as either symmetric or straight.
  /// </summary>
  public enum WeldSymmetry
  {
    /// <summary>
    /// Left and right sides are mirror images.
    /// </summary>
    Symmetric,
    /// <summary>
    /// Only the left side is straight.
    /// </summary>
    StraightLeft,
    /// <summary>
    /// Only the right side is straight.
    /// </summary>
    StraightRight
  }
}
