namespace ModelSetupHistory.V1_0R30.Setup.Layout.Scan.Descriptors
{
  /// <summary>
  /// End is 0, Top is 1 and Side is 2, so End is the default value.
  /// </summary>
  public enum TotalFocusingMethodProjectionType {
    End,
    Top,
    Side,
  }
}
