/*
 * Extends SectionReader with writes to the same section. Each write turns its value into a byte
 * array and passes it to Owner.WriteData at Position, which then advances by the byte count.
 * _wrote records whether any write or Clear happened. Dispose can run more than once because of
 * _closed, and when autoShrinkOnClose is set and something was written, it calls ShrinkToData on
 * the section.
 */
using System;
using System.Runtime.CompilerServices;
using BaseUtil.Net.MemoryZone;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Writes one section of an ExtensibleFile1 from its own position; reads back what is written.
  /// </summary>
  internal sealed class SectionWriter : SectionReader, ISectionWriter
  {
    private readonly bool _autoShrinkOnClose;
    private bool _wrote;
    private bool _closed;

    internal SectionWriter(ExtensibleFile1 file, ExtensibleFile1.Section section, bool autoShrinkOnClose)
      : base(file, section, true)
    {
      _autoShrinkOnClose = autoShrinkOnClose;
    }

    public void Write<T>(ref T value) where T : struct
    {
      var bytes = new byte[Unsafe.SizeOf<T>()];
      Unsafe.WriteUnaligned(ref bytes[0], value);
      WriteBytes(bytes);
    }

    public void Write(int value)
    {
      WriteBytes(BitConverter.GetBytes(value));
    }

    public void Write(uint value)
    {
      WriteBytes(BitConverter.GetBytes(value));
    }

    public void Write(long value)
    {
      WriteBytes(BitConverter.GetBytes(value));
    }

    public void Write<T>(T[] buffer, int offset, int count) where T : struct
    {
      CheckRange(buffer, offset, count);
      // Returning early avoids indexing bytes[0] of an empty array; an empty write does not set
      // _wrote.
      if (count == 0)
      {
        return;
      }

      var bytes = new byte[count * Unsafe.SizeOf<T>()];
      Unsafe.CopyBlockUnaligned(ref bytes[0], ref Unsafe.As<T, byte>(ref buffer[offset]), (uint)bytes.Length);
      WriteBytes(bytes);
    }

    public void Write<T>(IReadOnlyMemoryZone<T> zone) where T : struct
    {
      if (zone.CountInBytes == 0)
      {
        return;
      }

      var bytes = new byte[zone.CountInBytes];
      zone.CopyTo(bytes);
      WriteBytes(bytes);
    }

    public void Clear()
    {
      RequireNotDisposed();
      Owner.ClearData(Section);
      // After ClearData, the position restarts at 0, so the next write starts again at the
      // beginning of the section.
      Position = 0;
      _wrote = true;
    }

    /// <summary>
    /// May run twice (a caller can hold the writer as its reader too).
    /// </summary>
    public override void Dispose()
    {
      if (_closed)
      {
        return;
      }

      _closed = true;
      base.Dispose();
      // A writer opened and closed without writing leaves the section size untouched, even with
      // autoShrinkOnClose set.
      if (_autoShrinkOnClose && _wrote)
      {
        Owner.ShrinkToData(Section);
      }
    }

    private void WriteBytes(byte[] bytes)
    {
      RequireNotDisposed();
      // Position advances only after WriteData returns, so a write that throws leaves it where it
      // was.
      Owner.WriteData(Section, Position, bytes, 0, bytes.Length);
      Position += bytes.Length;
      _wrote = true;
    }
  }
}
