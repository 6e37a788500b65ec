namespace Minoza.BusinessCore.Specimen
{
  /// <summary>
  /// Describes the construction of the weld. It is described as "V-Butted" or "U-Butted"
  /// </summary>
  public enum WeldType
  {
    /// <summary>
    /// V-butted weld construction.
    /// </summary>
    VShape,
    /// <summary>
    /// U-butted weld construction.
    /// </summary>
    UShape
  }
}
