namespace Minoza.BusinessCore.Conventional
{
  /// <summary>
  /// Defines the shape of the probe element if it's conventional.
  /// </summary>
  public enum Shape
  {
    /// <summary>
    /// Probe element is a square, line and a point.
    /// </summary>
    Rectangular,

    /// <summary>
    /// Probe element is round.
    /// </summary>
    Round,

    /// <summary>
    /// Probe element is D shape based on a round mode.
    /// </summary>
    DShape,
  }
}
