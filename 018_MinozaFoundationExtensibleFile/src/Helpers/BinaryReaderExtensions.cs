/*
 * Reads a Guid as 16 raw bytes from a BinaryReader, and throws EndOfStreamException when fewer
 * than 16 remain.
 */
using System;
using System.IO;

namespace Minoza.Foundation.ExtensibleFile.Helpers
{
  internal static class BinaryReaderExtensions
  {
    /// <summary>
    /// Reads the 16 bytes written by Guid.ToByteArray.
    /// </summary>
    public static Guid ReadGuid(this BinaryReader reader)
    {
      var bytes = reader.ReadBytes(16);
      // BinaryReader.ReadBytes returns a shorter array at end of stream instead of throwing.
      if (bytes.Length != 16)
      {
        throw new EndOfStreamException();
      }

      return new Guid(bytes);
    }
  }
}
