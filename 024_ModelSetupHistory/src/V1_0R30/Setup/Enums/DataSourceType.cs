namespace ModelSetupHistory.V1_0R30.Setup.Enums
{
  /// <summary>
  /// Seven data source kinds valued 0 to 6, with Normal as the default value.
  /// </summary>
  public enum DataSourceType {
    Normal,
    Highest,
    Thinnest,
    AllLaws,
    APercentMax,
    MinimumThickness,
    MaximumThickness
  }
}
