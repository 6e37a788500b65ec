using BaseUtil.Net.MemoryZone;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Writes a section from a position relative to the start of its data, and reads it back.
  /// Writing past the section capacity throws IOException.
  /// </summary>
  public interface ISectionWriter : ISectionReader
  {
    void Write<T>(ref T value) where T : struct;

    void Write(int value);

    void Write(uint value);

    void Write(long value);

    void Write<T>(T[] buffer, int offset, int count) where T : struct;

    /// <summary>
    /// Writes the zone's Count items.
    /// </summary>
    void Write<T>(IReadOnlyMemoryZone<T> zone) where T : struct;

    /// <summary>
    /// Empties the section (data size 0) and moves the position to 0.
    /// </summary>
    void Clear();
  }
}
