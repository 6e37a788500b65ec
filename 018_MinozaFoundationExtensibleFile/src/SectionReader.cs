/*
 * Reads one section of an ExtensibleFile1 as a stream of raw bytes. Every typed read goes through
 * ReadBytes, which checks the request against Limit, copies the bytes through Owner.ReadData at
 * Position and advances Position by the count. ReadAllBytes alone bypasses it and always starts at
 * offset 0. Integers are decoded with BitConverter and structs are reinterpreted with Unsafe, both
 * in machine byte order. Dispose only sets a flag; after it, reads and seeks throw
 * ObjectDisposedException.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using BaseUtil.Net.MemoryZone;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Reads one section of an ExtensibleFile1 from its own position.
  /// </summary>
  internal class SectionReader : ISectionReader
  {
    /// <summary>
    /// Protected so that SectionWriter can send its writes and clears to the same file and section.
    /// </summary>
    protected readonly ExtensibleFile1 Owner;
    protected readonly ExtensibleFile1.Section Section;
    private readonly bool _limitedToData;
    private bool _disposed;

    public long Position { get; protected set; }

    /// <summary>
    /// End of what can be read: the data size, or the capacity when not limited to data.
    /// </summary>
    private long Limit
    {
      // Evaluated on every access, so it follows any change to the header's DataSize or
      // SectionCapacity.
      get { return _limitedToData ? Section.Header.DataSize : Section.Header.SectionCapacity; }
    }

    internal SectionReader(ExtensibleFile1 file, ExtensibleFile1.Section section, bool limitedToData)
    {
      Owner = file;
      Section = section;
      _limitedToData = limitedToData;
    }

    public long Seek(long offset, SeekOrigin origin)
    {
      RequireNotDisposed();
      // SeekOrigin.End counts from Limit: with a 100-byte data size, Seek(-4, SeekOrigin.End)
      // gives 96.
      var position = offset + (origin == SeekOrigin.Begin ? 0 : origin == SeekOrigin.Current ? Position : Limit);
      // The upper bound is the capacity, not Limit. A reader limited to data may seek past its
      // data size, and the next read then throws in ReadBytes.
      if (position < 0 || position > Section.Header.SectionCapacity)
      {
        throw new ArgumentOutOfRangeException(nameof(offset), $"Position {position} is outside section {Section.Header.Guid}");
      }

      Position = position;
      return position;
    }

    public void Read<T>(ref T value) where T : struct
    {
      var bytes = ReadBytes(Unsafe.SizeOf<T>());
      // The bytes are reinterpreted as they are, with no byte-order conversion.
      value = Unsafe.ReadUnaligned<T>(ref bytes[0]);
    }

    public void Read<T>(T[] buffer, int offset, int count) where T : struct
    {
      CheckRange(buffer, offset, count);
      // Returning early avoids indexing bytes[0] of an empty array. For example, 3 ints from
      // offset 2 read 12 bytes into buffer[2] to buffer[4].
      if (count == 0)
      {
        return;
      }

      var bytes = ReadBytes(count * Unsafe.SizeOf<T>());
      Unsafe.CopyBlockUnaligned(ref Unsafe.As<T, byte>(ref buffer[offset]), ref bytes[0], (uint)bytes.Length);
    }

    public void Read<T>(IMemoryZone<T> zone) where T : struct
    {
      // An empty zone reads nothing and leaves Position unchanged.
      if (zone.CountInBytes == 0)
      {
        return;
      }

      zone.CopyFrom(ReadBytes(zone.CountInBytes));
    }

    public int ReadInt()
    {
      return BitConverter.ToInt32(ReadBytes(sizeof(int)), 0);
    }

    public uint ReadUnsignedInt()
    {
      return BitConverter.ToUInt32(ReadBytes(sizeof(uint)), 0);
    }

    public long ReadLong()
    {
      return BitConverter.ToInt64(ReadBytes(sizeof(long)), 0);
    }

    public byte[] ReadAllBytes()
    {
      RequireNotDisposed();
      // checked turns a Limit above int.MaxValue into an OverflowException instead of a wrapped
      // array size. The read ignores the current Position, and Position is left at the end
      // afterwards.
      var bytes = new byte[checked((int)Limit)];
      Owner.ReadData(Section, 0, bytes, 0, bytes.Length);
      Position = bytes.Length;
      return bytes;
    }

    public virtual void Dispose()
    {
      _disposed = true;
    }

    protected void RequireNotDisposed()
    {
      if (_disposed)
      {
        throw new ObjectDisposedException(GetType().Name);
      }
    }

    protected static void CheckRange<T>(T[] buffer, int offset, int count)
    {
      if (buffer == null)
      {
        throw new ArgumentNullException(nameof(buffer));
      }

      // Written as offset > Length - count so the test cannot overflow the way offset + count
      // could. On an 8-item array, offset 5 with count 3 passes and count 4 fails.
      if (offset < 0 || count < 0 || offset > buffer.Length - count)
      {
        throw new ArgumentOutOfRangeException(nameof(count), $"{count} items from {offset} do not fit in an array of {buffer.Length}");
      }
    }

    private byte[] ReadBytes(int count)
    {
      RequireNotDisposed();
      // With Position 96 and Limit 100, a 4-byte read passes and an 8-byte read throws, leaving
      // Position unchanged.
      if (Position + count > Limit)
      {
        throw new EndOfStreamException($"Reading {count} bytes at {Position} goes past the end of section {Section.Header.Guid} ({Limit} bytes)");
      }

      var bytes = new byte[count];
      Owner.ReadData(Section, Position, bytes, 0, count);
      Position += count;
      return bytes;
    }
  }
}
