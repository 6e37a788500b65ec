using System;
using System.IO;
using Minoza.Foundation.ExtensibleFile.Helpers;

namespace Minoza.Foundation.ExtensibleFile.Headers
{
  /// <summary>
  /// Header at offset 0 of the file: the container GUID, the format version, the checksum type
  /// and the number of section headers that follow it.
  /// </summary>
  public class FileHeader : BaseHeader
  {
    /// <summary>
    /// GUID that marks a file as an extensible file.
    /// </summary>
    internal static readonly Guid ContainerGuid = new Guid("6f3c1d52-8a47-4e0b-9b2e-71d5c08e4a19");

    /// <summary>
    /// Version 6 bytes, checksum type 1 byte, section count 4 bytes.
    /// </summary>
    private const int SizeOfAdditionalFields = 11;

    /// <summary>
    /// Gets the version of the layout the file was written with.
    /// </summary>
    public Version FormatVersion { get; internal set; }

    /// <summary>
    /// Gets how section data is checksummed in this file.
    /// </summary>
    public ChecksumType ChecksumType { get; internal set; }

    /// <summary>
    /// Gets the number of section headers (empty sections included) after the file header.
    /// </summary>
    public int SectionCount { get; internal set; }

    internal FileHeader(ChecksumType checksumType) : base(SizeOfAdditionalFields, ContainerGuid)
    {
      FormatVersion = ExtensibleFile.CurrentFormatVersion;
      ChecksumType = checksumType;
    }

    /// <inheritdoc />
    internal override void Serialize(BinaryWriter writer)
    {
      writer.Write(LocalBuffer);
      writer.Write(Checksum);
    }

    /// <inheritdoc />
    internal override void Deserialize(BinaryReader reader)
    {
      Guid = reader.ReadGuid();
      FormatVersion = Version.Create(reader.ReadBytes(Version.Sizeof));
      ChecksumType = (ChecksumType)reader.ReadByte();
      SectionCount = reader.ReadInt32();
      Padding = reader.ReadBytes(StaticSizeOf - InternalSizeOf);
      Checksum = reader.ReadInt64();
    }

    /// <inheritdoc />
    protected override void UpdateLocalBuffer()
    {
      var offset = 0;
      Buffer.BlockCopy(Guid.ToByteArray(), 0, LocalBuffer, offset, 16);
      offset += 16;

      Buffer.BlockCopy(FormatVersion.ToByteArray(), 0, LocalBuffer, offset, Version.Sizeof);
      offset += Version.Sizeof;

      LocalBuffer[offset] = (byte)ChecksumType;
      offset += 1;

      Buffer.BlockCopy(BitConverter.GetBytes(SectionCount), 0, LocalBuffer, offset, 4);
      offset += 4;

      Buffer.BlockCopy(Padding, 0, LocalBuffer, offset, Padding.Length);
    }
  }
}
