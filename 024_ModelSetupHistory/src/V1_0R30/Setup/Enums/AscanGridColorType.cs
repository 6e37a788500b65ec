namespace ModelSetupHistory.V1_0R30.Setup.Enums
{
  /// <summary>
  /// Five grid colour choices, from Blue as 0 to Black as 4.
  /// </summary>
  public enum AscanGridColorType {
    Blue,
    Green,
    Red,
    Yellow,
    Black
  }
}
