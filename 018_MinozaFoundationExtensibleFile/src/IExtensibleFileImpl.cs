/*
 * Declares what an engine must do: open and close a file, save it in place or under a new path,
 * and add, resize, replace, remove and inspect sections keyed by Guid. Section contents move only
 * through ISectionReader and ISectionWriter objects obtained per Guid, each with its own cache
 * size. The interface extends IDisposable, so every engine must also support disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Minoza.Foundation.ExtensibleFile.Headers;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// What the ExtensibleFile facade forwards to the engine of its ExtensibleFileType.
  /// </summary>
  internal interface IExtensibleFileImpl : IDisposable
  {
    IReadOnlyList<Guid> SectionGuids { get; }
    long AvailableCapacity { get; }
    string Path { get; }
    bool IsExpandable { get; }
    bool IsWritable { get; }
    bool IsClosed { get; }
    bool IsOpened { get; }
    bool UsingBackgroundThread { get; }
    FileHeader FileHeader { get; }

    void Open(string path, FileMode fileMode, long fileCapacity, bool readOnly, bool deleteFileOnClose, FileShare fileShare);
    void Save();
    void SaveAs(string path);
    void AddSection(Guid sectionGuid, Version dataVersion, long sectionCapacity);
    void ResizeSection(Guid sectionGuid, long newSectionCapacity, ExtensibleFile.ResizeOption options);
    void ReplaceSection(Guid sectionGuid, long newSectionCapacity, Version newHeaderVersion, ExtensibleFile.ResizeOption options);
    void RemoveSection(Guid sectionGuid);
    /// <summary>
    /// In SectionReader, limitedToData stops reads at the data size instead of the section
    /// capacity, and autoShrinkOnClose makes SectionWriter shrink the section to its data when
    /// disposed.
    /// </summary>
    ISectionReader GetSectionReader(Guid sectionGuid, long cacheSize, bool limitedToData);
    bool SectionExists(Guid sectionGuid);
    SectionHeader GetSectionHeader(Guid sectionGuid);
    ISectionWriter GetSectionWriter(Guid sectionGuid, long cacheSize, bool autoShrinkOnClose);
    void Close();
    void DiscardPendingChangesAndClose();
  }
}
