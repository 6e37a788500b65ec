namespace Minoza.BusinessCore.Mechanical
{
  /// <summary>
  /// Type of the inspection
  /// </summary>
  public enum InspectionType
  {
    /// <summary>
    /// Single line scanning (one axis mechanical, no scanners)
    /// </summary>
    OneLineScan,

    /// <summary>
    /// Raster type scanning (two axis mechanical, no scanners)
    /// </summary>
    Raster,
  }
}
