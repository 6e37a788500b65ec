/*
 * Occupies the IExtensibleFileImpl slot for the heap file type without implementing any of it.
 * Construction itself throws NotSupportedException, so a caller learns at creation time, not at
 * first use, that this type can't be opened. Every member is an expression body that throws the
 * same exception. This keeps the class compilable against the interface while it holds no state,
 * no file handle and no section table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Minoza.Foundation.ExtensibleFile.Headers;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Engine of ExtensibleFileType.Heap, which nothing selects: it is not supported.
  /// </summary>
  internal sealed class ExtensibleFile2 : IExtensibleFileImpl
  {
    /// <summary>
    /// Because the constructor throws, no instance is ever obtained, so none of the members below
    /// can be reached through an object of this class.
    /// </summary>
    public ExtensibleFile2()
    {
      throw new NotSupportedException("ExtensibleFileType.Heap is not supported");
    }

    /// <summary>
    /// These properties throw instead of returning defaults such as false or zero, so no caller can
    /// mistake an unsupported file for an empty or closed one.
    /// </summary>
    public IReadOnlyList<Guid> SectionGuids => throw new NotSupportedException();
    public long AvailableCapacity => throw new NotSupportedException();
    public string Path => throw new NotSupportedException();
    public bool IsExpandable => throw new NotSupportedException();
    public bool IsWritable => throw new NotSupportedException();
    public bool IsClosed => throw new NotSupportedException();
    public bool IsOpened => throw new NotSupportedException();
    public bool UsingBackgroundThread => throw new NotSupportedException();
    public FileHeader FileHeader => throw new NotSupportedException();

    public void Open(string path, FileMode fileMode, long fileCapacity, bool readOnly, bool deleteFileOnClose, FileShare fileShare) => throw new NotSupportedException();
    public void Save() => throw new NotSupportedException();
    public void SaveAs(string path) => throw new NotSupportedException();
    public void AddSection(Guid sectionGuid, Version dataVersion, long sectionCapacity) => throw new NotSupportedException();
    public void ResizeSection(Guid sectionGuid, long newSectionCapacity, ExtensibleFile.ResizeOption options) => throw new NotSupportedException();
    public void ReplaceSection(Guid sectionGuid, long newSectionCapacity, Version newHeaderVersion, ExtensibleFile.ResizeOption options) => throw new NotSupportedException();
    public void RemoveSection(Guid sectionGuid) => throw new NotSupportedException();
    public ISectionReader GetSectionReader(Guid sectionGuid, long cacheSize, bool limitedToData) => throw new NotSupportedException();
    public bool SectionExists(Guid sectionGuid) => throw new NotSupportedException();
    public SectionHeader GetSectionHeader(Guid sectionGuid) => throw new NotSupportedException();
    public ISectionWriter GetSectionWriter(Guid sectionGuid, long cacheSize, bool autoShrinkOnClose) => throw new NotSupportedException();
    public void Close() => throw new NotSupportedException();
    public void DiscardPendingChangesAndClose() => throw new NotSupportedException();
    /// <summary>
    /// Dispose throws as well, but it is never reached: a constructor that throws leaves nothing
    /// for a using block to dispose.
    /// </summary>
    public void Dispose() => throw new NotSupportedException();
  }
}
