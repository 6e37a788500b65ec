namespace ModelSetupHistory.V1_0R30.Setup.Enums
{
  /// <summary>
  /// TrueDepth is 0, HalfPath is 1 and FullPath is 2, so TrueDepth is the default value.
  /// </summary>
  public enum UltrasoundCorrectionType {
    TrueDepth,
    HalfPath,
    FullPath,
  }
}
