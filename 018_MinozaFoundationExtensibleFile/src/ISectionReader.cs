using System;
using System.IO;
using BaseUtil.Net.MemoryZone;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Reads a section from a position relative to the start of its data. Values are read as their
  /// raw in-memory bytes (Unsafe.SizeOf&lt;T&gt; each); reading past the end throws
  /// EndOfStreamException.
  /// </summary>
  public interface ISectionReader : IDisposable
  {
    /// <summary>
    /// Gets the position relative to the start of the section data.
    /// </summary>
    long Position { get; }

    /// <summary>
    /// Moves the position; End is the end of the readable data. Returns the new position.
    /// </summary>
    long Seek(long offset, SeekOrigin origin);

    void Read<T>(ref T value) where T : struct;

    void Read<T>(T[] buffer, int offset, int count) where T : struct;

    /// <summary>
    /// Fills the zone's Count items.
    /// </summary>
    void Read<T>(IMemoryZone<T> zone) where T : struct;

    int ReadInt();

    uint ReadUnsignedInt();

    long ReadLong();

    /// <summary>
    /// Returns every readable byte of the section, from its start.
    /// </summary>
    byte[] ReadAllBytes();
  }
}
