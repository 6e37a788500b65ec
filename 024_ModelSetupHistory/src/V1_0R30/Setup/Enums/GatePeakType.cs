namespace ModelSetupHistory.V1_0R30.Setup.Enums
{
  /// <summary>
  /// Highest is 0 and First is 1, so Highest is the default value.
  /// </summary>
  public enum GatePeakType {
    Highest,
    First
  }
}
