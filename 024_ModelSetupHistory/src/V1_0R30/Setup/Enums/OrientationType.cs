namespace ModelSetupHistory.V1_0R30.Setup.Enums
{
  /// <summary>
  /// Vertical is 0 and Horizontal is 1, so Vertical is the default value.
  /// </summary>
  public enum OrientationType {
    Vertical,
    Horizontal,
  }
}
