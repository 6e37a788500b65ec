namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// How section data is checksummed; stored in the file header.
  /// </summary>
  public enum ChecksumType : byte
  {
    /// <summary>
    /// Only the headers carry a checksum.
    /// </summary>
    NoChecksum = 0,

    /// <summary>
    /// Each section also keeps the SHA-256 digest of its data, checked when a reader is opened.
    /// </summary>
    Sha2 = 1
  }
}
