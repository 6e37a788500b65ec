namespace Minoza.BusinessCore
{
  /// <summary>
  /// Different types of wave that is supported by OmniScan
  /// </summary>
  public enum WaveType
  {
    /// <summary>
    /// Shear wave
    /// </summary>
    Shear,
    /// <summary>
    /// Longitudinal wave
    /// </summary>
    Longitudinal,
  }

  /// <summary>
  /// Kind of storage with which we deal
  /// </summary>
  public enum DataStorageType
  {
    /// <summary>
    /// All data (analysis, encoders, specimens etc) will be stored in the file.
    /// </summary>
    All,
    /// <summary>
    /// Only C-Scan data will be stored in the file.
    /// </summary>
    CScan,
  }
}
