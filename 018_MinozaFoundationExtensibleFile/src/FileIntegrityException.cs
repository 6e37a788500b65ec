using System.IO;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Thrown when a header or a section's data does not match its stored checksum.
  /// </summary>
  public class FileIntegrityException : IOException
  {
    public FileIntegrityException(string message) : base(message)
    {
    }
  }
}
