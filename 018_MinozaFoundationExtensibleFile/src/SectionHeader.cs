using System;
using System.IO;
using System.Text;
using System.Threading;
using Minoza.Foundation.ExtensibleFile.Helpers;
using Minoza.Foundation.ExtensibleFile.Headers;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Fixed-size header describing one section: GUID, data size, capacity and a 6-byte version,
  /// padded to StaticSizeOf and followed by a checksum when serialized.
  /// </summary>
  public class SectionHeader : BaseHeader
  {
    internal static readonly Guid EmptySectionGuid = Guid.Empty;

    /// <summary>
    /// Specifies how many bytes must be allocated at the end of the InternalByteSize bytes to write data (primitives) to data section
    /// </summary>
    private const int SizeOfAdditionalFields = 22;

    /// <summary>
    /// Returns the allocated space inside the section, ie. the nb of bytes allocated to the user
    /// </summary>
    public long SectionCapacity { get; internal set; }

    private long _dataSize;

    /// <summary>
    /// Returns the section data size, ie. the size to which the user has written so far
    /// </summary>
    public virtual long DataSize
    {
      // Interlocked keeps the 64-bit read whole even on 32-bit processes, where a plain long read
      // could tear against a concurrent write.
      get { return Interlocked.Read(ref _dataSize); }

      internal set
      {
        if (value < 0)
          throw new ArgumentOutOfRangeException("DataSize", "DataSize must be >= 0");

        // A value equal to SectionCapacity is accepted, so a fully written section has DataSize ==
        // SectionCapacity.
        if (value > SectionCapacity)
          throw new ArgumentOutOfRangeException("DataSize", "DataSize must be < SectionCapacity");

        Interlocked.Exchange(ref _dataSize, value);
      }
    }

    /// <summary>
    /// Returns the total size in bytes of the section header
    /// </summary>
    public int SizeOf
    {
      get { return StaticSizeOf; }
    }

    /// <summary>
    /// Gets the version of the data contained in the section. 
    /// </summary>
    public Version Version { get; internal set; }

    /// <summary>
    /// Initializes a new section header with GUID, using a dummy version
    /// </summary>
    /// <param name="sectionGuid"></param>
    public SectionHeader(Guid sectionGuid) : base(SizeOfAdditionalFields, sectionGuid)
    {
      Version = new Version(0, 0, VersionQualifier.Developement, 0, VersionOptionalAttribute.Test, 0);
    }

    /// <summary>
    /// Initializes a new section header with GUID, using the provided parameters
    /// </summary>
    /// <param name="sectionGuid"></param>
    /// <param name="version"></param>
    /// <param name="sectionCapacity"></param>
    public SectionHeader(Guid sectionGuid, Version version, long sectionCapacity) : base(SizeOfAdditionalFields, sectionGuid)
    {
      Version = version;
      SectionCapacity = sectionCapacity;

      // Capacity and version must be set before this call, since the header bytes are built from
      // them.
      FinalizeHeader();
    }

    /// <summary>
    /// Updates the data size with the specified position from the start of the section body
    /// </summary>
    /// <param name="positionRelativetoData"></param>
    internal void UpdateMaxPositionReached(long positionRelativetoData)
    {
      // Only grows DataSize; seeking back and writing less never shrinks the recorded size.
      if (positionRelativetoData > DataSize)
      {
        DataSize = positionRelativetoData;
      }
    }

    /// <inheritdoc />
    internal override void Serialize(BinaryWriter writer)
    {
      writer.Write(LocalBuffer);
      // The checksum follows the header bytes, so it is not part of LocalBuffer.
      writer.Write(Checksum);
    }

    /// <inheritdoc />
    internal override void Deserialize(BinaryReader reader)
    {
      Guid = reader.ReadGuid();
      var dataSize = reader.ReadInt64();
      // Capacity is read before DataSize is assigned because the DataSize setter checks against
      // SectionCapacity; swapping these throws on any non-empty section.
      SectionCapacity = reader.ReadInt64();
      DataSize = dataSize;
      Version = Version.Create(reader.ReadBytes(Version.Sizeof));
      // Reads the rest of the fixed header after the fields, so the stream ends up just before the
      // checksum.
      Padding = reader.ReadBytes(StaticSizeOf - InternalSizeOf);
      Checksum = reader.ReadInt64();
    }

    /// <inheritdoc />
    protected override void UpdateLocalBuffer()
    {
      // Layout must match Deserialize byte for byte: GUID 16, DataSize 8, capacity 8, version 6,
      // then padding.
      var offset = 0;
      Buffer.BlockCopy(Guid.ToByteArray(), 0, LocalBuffer, offset, 16);
      offset += 16;

      Buffer.BlockCopy(BitConverter.GetBytes(DataSize), 0, LocalBuffer, offset, 8);
      offset += 8;

      Buffer.BlockCopy(BitConverter.GetBytes(SectionCapacity), 0, LocalBuffer, offset, 8);
      offset += 8;

      Buffer.BlockCopy(Version.ToByteArray(), 0, LocalBuffer, offset, Version.Sizeof);
      offset += Version.Sizeof;

      Buffer.BlockCopy(Padding, 0, LocalBuffer, offset, Padding.Length);
    }

    /// <summary>
    /// Returns whether section GUID is empty or not
    /// </summary>
    /// <returns></returns>
    internal bool IsEmptySectionGuid()
    {
      return IsEmptySectionGuid(Guid);
    }

    /// <summary>
    /// Returns whether the specified GUID is empty or null
    /// </summary>
    /// <returns></returns>
    internal static bool IsEmptySectionGuid(Guid guid)
    {
      // Guid is a value type, so this only compares against Guid.Empty and never sees null.
      return guid.Equals(EmptySectionGuid);
    }
  }
}
