namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Qualifier byte of a Version (third byte of its serialized form).
  /// </summary>
  public enum VersionQualifier : byte
  {
    Developement = 0,
    Alpha,
    Beta,
    Release,
    UM
  }
}
