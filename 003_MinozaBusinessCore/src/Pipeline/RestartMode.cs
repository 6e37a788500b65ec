namespace Minoza.BusinessCore.Pipeline
{
  /// <summary>
  /// Indicates what to restart during the reacquistion.
  /// </summary>
  public enum RestartMode
  {
    /// <summary>
    /// Restart everything.
    /// </summary>
    All,

    /// <summary>
    /// Restart only the data engine.
    /// </summary>
    Data,

    /// <summary>
    /// Restart only the encoder engne.
    /// </summary>
    Encoder
  }
}
