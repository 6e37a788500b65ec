namespace Minoza.BusinessCore.FullMatrixCapture
{
  /// <summary>
  /// Valid status types of zone-of-influence.
  /// </summary>
  public enum ZoneStatusType
  {
    /// <summary>
    /// When the sensitivity index is negative, setup is not valid.
    /// We cannot guarantee the validity of defect depth/height/position.
    /// </summary>
    FatalError,

    /// <summary>
    /// When the minimum search total focus depth is less than the planned specimen thickness,
    /// there seem to be no valid IOI. CZOI will be [0], since CSensitivityIndex should be a negative value.
    /// </summary>
    TotallyInvalid,

    /// <summary>
    /// When the maximum search total focus depth is greater than the planned specimen thickness or
    /// valid focal laws are over a certain value (broken element quantity constrained), partially valid IOI.
    /// </summary>
    PartiallyInvalid,

    /// <summary>
    /// Totally valid.
    /// </summary>
    Valid
  }
}
