namespace ModelSetupHistory.V1_0R30.Setup.Enums
{
  /// <summary>
  /// Seven weld template kinds valued 0 to 6, with V as the default value.
  /// </summary>
  public enum WeldTemplateType {
    V,
    DoubleV,
    VOffset,
    DoubleVOffset,
    U,
    J,
    Erw,
  }
}
