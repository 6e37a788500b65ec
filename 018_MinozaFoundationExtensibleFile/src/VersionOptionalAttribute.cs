namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Optional attribute byte of a Version (fifth byte of its serialized form).
  /// </summary>
  public enum VersionOptionalAttribute : byte
  {
    None = 0,
    Test = 1,
    Qualified = 2
  }
}
