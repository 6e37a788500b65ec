using System;
using System.IO;
using System.Security.Cryptography;

namespace Minoza.Foundation.ExtensibleFile.Headers
{
  /// <summary>
  /// Fixed-size header: StaticSizeOf bytes on disk, made of LocalBuffer (GUID, the fields of the
  /// derived header, padding) followed by an 8-byte checksum of LocalBuffer.
  /// </summary>
  public abstract class BaseHeader
  {
    /// <summary>
    /// Size in bytes of every header on disk, checksum included.
    /// </summary>
    public const int StaticSizeOf = 128;

    private const int GuidSize = 16;
    private const int ChecksumSize = sizeof(long);

    /// <summary>
    /// Gets the GUID that identifies the header (the section, or the container format).
    /// </summary>
    public Guid Guid { get; internal set; }

    /// <summary>
    /// Gets the checksum of LocalBuffer as computed by the last FinalizeHeader (or as read).
    /// </summary>
    public long Checksum { get; internal set; }

    /// <summary>
    /// Serialized header bytes without the checksum.
    /// </summary>
    internal byte[] LocalBuffer { get; }

    /// <summary>
    /// Bytes between the last field and the checksum; kept as read.
    /// </summary>
    internal byte[] Padding { get; set; }

    /// <summary>
    /// Bytes used by the GUID, the derived fields and the checksum.
    /// </summary>
    internal int InternalSizeOf { get; }

    protected BaseHeader(int extraFields, Guid guid)
    {
      Guid = guid;
      InternalSizeOf = GuidSize + extraFields + ChecksumSize;
      LocalBuffer = new byte[StaticSizeOf - ChecksumSize];
      Padding = new byte[StaticSizeOf - InternalSizeOf];
    }

    /// <summary>
    /// Rebuilds LocalBuffer from the fields and computes its checksum.
    /// </summary>
    internal void FinalizeHeader()
    {
      UpdateLocalBuffer();
      Checksum = ComputeChecksum(LocalBuffer, 0, LocalBuffer.Length);
    }

    /// <summary>
    /// Returns the serialized header (StaticSizeOf bytes).
    /// </summary>
    internal byte[] ToBytes()
    {
      FinalizeHeader();
      using (var stream = new MemoryStream(StaticSizeOf))
      using (var writer = new BinaryWriter(stream))
      {
        Serialize(writer);
        writer.Flush();
        return stream.ToArray();
      }
    }

    /// <summary>
    /// Fills the header from StaticSizeOf raw bytes whose checksum has been checked.
    /// </summary>
    internal void FromBytes(byte[] raw)
    {
      using (var reader = new BinaryReader(new MemoryStream(raw, false)))
      {
        Deserialize(reader);
      }
    }

    /// <summary>
    /// Returns whether the last 8 bytes of a raw header are the checksum of the bytes before them.
    /// </summary>
    internal static bool ChecksumMatches(byte[] raw)
    {
      var stored = BitConverter.ToInt64(raw, StaticSizeOf - ChecksumSize);
      return stored == ComputeChecksum(raw, 0, StaticSizeOf - ChecksumSize);
    }

    /// <summary>
    /// First 8 bytes of the SHA-256 digest, read as a little-endian long.
    /// </summary>
    internal static long ComputeChecksum(byte[] buffer, int offset, int count)
    {
      using (var sha = SHA256.Create())
      {
        return BitConverter.ToInt64(sha.ComputeHash(buffer, offset, count), 0);
      }
    }

    internal abstract void Serialize(BinaryWriter writer);

    internal abstract void Deserialize(BinaryReader reader);

    protected abstract void UpdateLocalBuffer();
  }
}
