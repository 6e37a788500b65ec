using System;
using System.Collections.Generic;
using System.IO;
using Minoza.Foundation.ExtensibleFile.Headers;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Public front that forwards every call to the implementation chosen by ExtensibleFileType.
  /// </summary>
  public sealed class ExtensibleFile : IDisposable, IExtensibleFileImpl
  {
    public enum ResizeOption
    {
      ClearData = 1,
      GrowOnly = 2
    };

    public enum ExtensibleFileType
    {
      Original = 0,
      Heap,
      UserData
    }

    private readonly IExtensibleFileImpl _extensibleFileImpl;

    /// <summary>
    /// Gets (in bytes) the size of the header of the file (not to confuse with FileCapacity and the section header)
    /// </summary>
    public static int FileHeaderByteSize
    {
      // File and section headers share the same fixed size.
      get { return BaseHeader.StaticSizeOf; }
    }

    /// <summary>
    /// Gets (in bytes) the size of the header of the section
    /// </summary>
    public static int SectionHeaderByteSize
    {
      get { return BaseHeader.StaticSizeOf; }
    }

    /// <summary>
    /// Gets the minimum size of a file capacity, ie. the size of the file header
    /// </summary>
    public static Int64 MinimumFileCapacity
    {
      // The smallest file holds only its header and no section.
      get { return FileHeaderByteSize; }
    }

    /// <summary>
    /// Gets the maximum size of a file capacity, ie. UInt32.MaxValue - 1 bytes
    /// </summary>
    public static Int64 MaximumFileCapacity
    {
      // Capacity must stay below UInt32.MaxValue.
      get { return UInt32.MaxValue - 1; }
    }

    /// <summary>
    /// Returns the format version used to compute the size of the struct containing metadata
    /// </summary>
    public static readonly Version CurrentFormatVersion = new Version(0, 0, VersionQualifier.Developement, 0, VersionOptionalAttribute.Test, 2);

    /// <summary>
    /// Gets the list of GUID of all sections in the current file
    /// </summary>
    public IReadOnlyList<Guid> SectionGuids
    {
      get { return _extensibleFileImpl.SectionGuids; }
    }

    /// <summary>
    /// Gets the amount of free space (in bytes) available in the file. This includes empty sections that can be re-written by AddSection 
    /// </summary>
    public long AvailableCapacity
    {
      get { return _extensibleFileImpl.AvailableCapacity; }
    }

    /// <summary>
    /// Gets the file's path when a file is open
    /// </summary>
    public string Path
    {
      get { return _extensibleFileImpl.Path; }
    }

    /// <summary>
    /// Gets whether file is opened in expandable mode or not
    /// </summary>
    public bool IsExpandable
    {
      get { return _extensibleFileImpl.IsExpandable; }
    }

    /// <summary>
    /// Gets whether file is open with writing rights
    /// </summary>
    public bool IsWritable
    {
      get { return _extensibleFileImpl.IsWritable; }
    }

    /// <summary>
    /// Gets whether file is closed or not
    /// </summary>
    public bool IsClosed
    {
      get { return _extensibleFileImpl.IsClosed; }
    }

    /// <summary>
    /// Gets whether file is Opened or not
    /// </summary>
    public bool IsOpened
    {
      get { return _extensibleFileImpl.IsOpened; }
    }

    /// <summary>
    /// Gets whether file is writing data in background
    /// </summary>
    public bool UsingBackgroundThread
    {
      get { return _extensibleFileImpl.UsingBackgroundThread; }
    }

    /// <summary>
    /// Gets the current file header
    /// </summary>
    public FileHeader FileHeader
    {
      get { return _extensibleFileImpl.FileHeader; }
    }

    /// <summary>
    /// 64 KiB, the default write cache per section writer.
    /// </summary>
    public const int DefaultPageCacheSize = 65536;

    /// <summary>
    /// CTOR: Instantiates a new extensible file stream
    /// </summary>
    /// <param name="useBackgroundThread">Specifies whether to use a background thread to write file omn the disk or not</param>
    public ExtensibleFile(bool useBackgroundThread = false) : this(ExtensibleFileType.Original, ChecksumType.NoChecksum, useBackgroundThread)
    {
    }

    /// <summary>
    /// CTOR: Instantiates a new extensible file stream
    /// </summary>
    /// <param name="fileChecksumType">Specifies how data is checksummed while writting, this value will be stored in the file header so that streaming knows how reading was previously done</param>
    /// <param name="useBackgroundThread">Specifies whether to use a background thread to write file omn the disk or not</param>
    internal ExtensibleFile(ChecksumType fileChecksumType, bool useBackgroundThread = false)
      : this(ExtensibleFileType.Original, fileChecksumType, useBackgroundThread)
    {
    }

    public ExtensibleFile(ExtensibleFileType type, ChecksumType fileChecksumType, bool useBackgroundThread = false)
    {
      switch (type)
      {
        case ExtensibleFileType.Original:
        case ExtensibleFileType.UserData:
          // Only the Original and UserData types take the checksum and background-thread settings;
          // Heap ignores both.
          _extensibleFileImpl = new ExtensibleFile1(fileChecksumType, useBackgroundThread);
          break;
        case ExtensibleFileType.Heap:
          _extensibleFileImpl = new ExtensibleFile2();
          break;
        default:
          throw new NotImplementedException($"Unknown type {type}");
      }
    }

    /// <summary>
    /// Opens an existing file
    /// </summary>
    /// <param name="path">Path to the file</param>
    /// <param name="fileMode">File open mode, recommended FileMode.Open for a read access and FileMode.OpenOrCreate in the case of read/write acccess</param>
    /// <param name="fileCapacity"></param>
    /// <param name="readOnly"></param>
    /// <param name="deleteFileOnClose"></param>
    /// <param name="fileShare"></param>
    public void Open(string path, FileMode fileMode = FileMode.Open, long fileCapacity = -1, bool readOnly = true, bool deleteFileOnClose = false, FileShare fileShare = FileShare.None)
    {
      _extensibleFileImpl.Open(path, fileMode, fileCapacity, readOnly, deleteFileOnClose, fileShare);
    }

    /// <summary>
    /// Saves the current file (if file is read-only, no changes will be saved)
    /// </summary>
    public void Save()
    {
      _extensibleFileImpl.Save();
    }

    /// <summary>
    /// Save the current extensible file to the disk (full copy). This is recommended when the file was resized several times
    /// </summary>
    /// <param name="path"></param>
    public void SaveAs(string path)
    {
      _extensibleFileImpl.SaveAs(path);
    }

    /// <summary>
    /// Adds a new section of the specified type and size (nothing is done if section already exists and has the same size)
    /// </summary>
    /// <param name="sectionGuid">GUID of the section to add</param>
    /// <param name="dataVersion">Version of the user's data to store</param>
    /// <param name="sectionCapacity">Byte size of the data inside the section. Note that the file must have enough space to store this section as the size is not auto-expanded</param>
    /// <exception cref="ArgumentException">If the section GUID already exists with a different size</exception>
    public void AddSection(Guid sectionGuid, Version dataVersion, Int64 sectionCapacity)
    {
      _extensibleFileImpl.AddSection(sectionGuid, dataVersion, sectionCapacity);
    }

    /// <summary>
    /// Resizes the specified section size, with the option to either delete or keep the section data (default behaviour is to discard stored data)
    /// </summary>
    /// <param name="sectionGuid"></param>
    /// <param name="newSectionCapacity"></param>
    /// <param name="options"></param>
    public void ResizeSection(Guid sectionGuid, Int64 newSectionCapacity, ResizeOption options = ResizeOption.ClearData)
    {
      _extensibleFileImpl.ResizeSection(sectionGuid, newSectionCapacity, options);
    }

    /// <summary>
    /// Replaces the specified section with a new section GUID, new capacity and new version
    /// </summary>
    /// <param name="sectionGuid"></param>
    /// <param name="newSectionCapacity"></param>
    /// <param name="newHeaderVersion"></param>
    /// <param name="options"></param>
    /// <exception cref="ArgumentException">If new GUID already exists</exception>
    public void ReplaceSection(Guid sectionGuid, Int64 newSectionCapacity, Version newHeaderVersion, ResizeOption options = ResizeOption.ClearData)
    {
      _extensibleFileImpl.ReplaceSection(sectionGuid, newSectionCapacity, newHeaderVersion, options);
    }

    /// <summary>
    /// Removes the specified section; its room can be taken by AddSection after the next save
    /// </summary>
    /// <param name="sectionGuid"></param>
    /// <exception cref="ArgumentException">If the section does not exist</exception>
    public void RemoveSection(Guid sectionGuid)
    {
      _extensibleFileImpl.RemoveSection(sectionGuid);
    }

    /// <summary>
    /// Gets a reader to read specified section as a stream
    /// </summary>
    /// <param name="sectionGuid"></param>
    /// <param name="cacheSize">Size in bytes of the cache that can be triggered to prepare following data</param>
    /// <param name="limitedToData">Whether the stream reader is restricted to written data by specifying how much data has been written</param>
    /// <returns></returns>
    /// <exception cref="ObjectDisposedException">If file is closed</exception>
    public ISectionReader GetSectionReader(Guid sectionGuid, long cacheSize = 0, bool limitedToData = true)
    {
      return _extensibleFileImpl.GetSectionReader(sectionGuid, cacheSize, limitedToData);
    }

    /// <summary>
    /// Returns whether the specified section already exists
    /// </summary>
    /// <param name="sectionGuid"></param>
    /// <returns></returns>
    public bool SectionExists(Guid sectionGuid)
    {
      return _extensibleFileImpl.SectionExists(sectionGuid);
    }

    /// <summary>
    /// Returns the header of specified section GUID, including GUID, size and version
    /// </summary>
    /// <param name="sectionGuid"></param>
    /// <returns></returns>
    public SectionHeader GetSectionHeader(Guid sectionGuid)
    {
      return _extensibleFileImpl.GetSectionHeader(sectionGuid);
    }

    /// <summary>
    /// Gets a stream writer to write into the specified section
    /// </summary>
    /// <param name="sectionGuid"></param>
    /// <param name="cacheSize">Optional cache size, default recommended</param>
    /// <param name="autoShrinkOnClose">Whether data shall be shrinked when closing stream or not</param>
    /// <exception cref="ObjectDisposedException">If file is closed</exception>
    public ISectionWriter GetSectionWriter(Guid sectionGuid, long cacheSize = DefaultPageCacheSize, bool autoShrinkOnClose = true)
    {
      return _extensibleFileImpl.GetSectionWriter(sectionGuid, cacheSize, autoShrinkOnClose);
    }

    /// <summary>
    /// Closes the file, freeing all locks
    /// </summary>
    public void Close()
    {
      _extensibleFileImpl.Close();
    }

    /// <summary>
    /// Discards all currently cached writings and close the file
    /// </summary>
    public void DiscardPendingChangesAndClose()
    {
      _extensibleFileImpl.DiscardPendingChangesAndClose();
    }

    public void Dispose()
    {
      _extensibleFileImpl.Dispose();
    }
  }
}
