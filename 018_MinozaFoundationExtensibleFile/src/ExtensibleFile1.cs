using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Minoza.Foundation.ExtensibleFile.Headers;

namespace Minoza.Foundation.ExtensibleFile
{
  /// <summary>
  /// Engine of ExtensibleFileType.Original (and UserData) over a FileStream.
  /// Layout: the file header at offset 0, then FileHeader.SectionCount sections back to back, each
  /// a SectionHeader followed by SectionCapacity bytes of room. The file may run on past the last
  /// section: that is free room up to the capacity given at Open. A section whose GUID is empty is
  /// free room that AddSection takes again.
  /// Headers reach the disk on Save only, and room freed since the last save is not taken again
  /// before the next one, so DiscardPendingChangesAndClose leaves the sections as last saved. Data
  /// written into a section goes to the disk at once.
  /// </summary>
  internal sealed class ExtensibleFile1 : IExtensibleFileImpl
  {
    private const int HeaderSize = BaseHeader.StaticSizeOf;

    /// <summary>
    /// With ChecksumType.Sha2, the SHA-256 digest of a section's data is kept in the first bytes of
    /// its header padding, which the header checksum covers.
    /// </summary>
    private const int DigestSize = 32;

    private const int CopyChunkSize = 1 << 20;

    /// <summary>
    /// One section of the chain, as the engine and its readers and writers see it.
    /// </summary>
    internal sealed class Section
    {
      public SectionHeader Header;
      public long Offset;

      /// <summary>
      /// For an empty section: it was already empty at the last save, so AddSection may take it.
      /// </summary>
      public bool Reusable;

      /// <summary>
      /// The data changed since the last save, so its stored digest is stale.
      /// </summary>
      public bool DataChanged;

      public bool Verified;

      /// <summary>
      /// The section was removed or the file closed: its readers and writers stop working.
      /// </summary>
      public bool Removed;

      public long DataOffset
      {
        get { return Offset + HeaderSize; }
      }

      public long End
      {
        get { return DataOffset + Header.SectionCapacity; }
      }

      public bool IsEmpty
      {
        get { return Header.IsEmptySectionGuid(); }
      }
    }

    private readonly ChecksumType _checksumType;
    private readonly bool _useBackgroundThread;
    private readonly object _sync = new object();
    private readonly List<Section> _sections = new List<Section>();

    private FileStream _stream;
    private FileHeader _fileHeader;
    private string _path;
    private bool _writable;
    private bool _expandable;
    private long _capacity;
    private long _savedLength;

    public ExtensibleFile1(ChecksumType checksumType, bool useBackgroundThread)
    {
      _checksumType = checksumType;
      _useBackgroundThread = useBackgroundThread;
    }

    public IReadOnlyList<Guid> SectionGuids
    {
      get
      {
        RequireOpened();
        lock (_sync)
        {
          return _sections.Where(s => !s.IsEmpty).Select(s => s.Header.Guid).ToList();
        }
      }
    }

    public long AvailableCapacity
    {
      get
      {
        RequireOpened();
        lock (_sync)
        {
          var limit = _expandable ? ExtensibleFile.MaximumFileCapacity : _capacity;
          var tail = Math.Max(0, limit - ChainEnd);
          return tail + _sections.Where(s => s.IsEmpty && s.Reusable).Sum(s => HeaderSize + s.Header.SectionCapacity);
        }
      }
    }

    public string Path
    {
      get { return _path; }
    }

    public bool IsExpandable
    {
      get { return _expandable; }
    }

    public bool IsWritable
    {
      get { return _stream != null && _writable; }
    }

    public bool IsClosed
    {
      get { return _stream == null; }
    }

    public bool IsOpened
    {
      get { return _stream != null; }
    }

    /// <summary>
    /// Returns the setting given to the constructor; every write completes before its call returns.
    /// </summary>
    public bool UsingBackgroundThread
    {
      get { return _useBackgroundThread; }
    }

    public FileHeader FileHeader
    {
      get { return _fileHeader; }
    }

    /// <summary>
    /// End of the last section, where a new section is appended.
    /// </summary>
    private long ChainEnd
    {
      get { return _sections.Count == 0 ? HeaderSize : _sections[_sections.Count - 1].End; }
    }

    public void Open(string path, FileMode fileMode, long fileCapacity, bool readOnly, bool deleteFileOnClose, FileShare fileShare)
    {
      if (_stream != null)
      {
        throw new InvalidOperationException("A file is already open: " + _path);
      }

      // A mode that creates or truncates the file needs write access.
      var writable = !readOnly || fileMode == FileMode.Create || fileMode == FileMode.CreateNew || fileMode == FileMode.Truncate;
      // Append opens the file to add sections after its last one; the sections are read first, so
      // the stream opens it as OpenOrCreate (FileStream allows Append only write-only).
      var stream = new FileStream(path, fileMode == FileMode.Append ? FileMode.OpenOrCreate : fileMode, writable ? FileAccess.ReadWrite : FileAccess.Read, fileShare, 4096,
        deleteFileOnClose ? FileOptions.DeleteOnClose : FileOptions.None);

      lock (_sync)
      {
        try
        {
          _stream = stream;
          _writable = writable;
          _expandable = fileCapacity < 0;
          _path = path;
          if (stream.Length == 0 && writable)
          {
            _fileHeader = new FileHeader(_checksumType);
            WriteFileAt(0, _fileHeader.ToBytes());
          }
          else
          {
            Load();
          }

          if (writable && fileCapacity > stream.Length)
          {
            stream.SetLength(fileCapacity);
          }

          _capacity = Math.Max(stream.Length, fileCapacity);
          stream.Flush();
          _savedLength = stream.Length;
        }
        catch
        {
          Release();
          throw;
        }
      }
    }

    public void Save()
    {
      RequireOpened();
      if (!_writable)
      {
        return;
      }

      lock (_sync)
      {
        MergeEmptySections();
        foreach (var section in _sections)
        {
          StoreDigest(section);
          WriteFileAt(section.Offset, section.Header.ToBytes());
        }

        _fileHeader.SectionCount = _sections.Count;
        WriteFileAt(0, _fileHeader.ToBytes());
        if (_expandable)
        {
          _stream.SetLength(ChainEnd);
        }

        _stream.Flush(true);
        _savedLength = _stream.Length;
        foreach (var section in _sections)
        {
          section.Reusable = true;
          section.Verified |= section.DataChanged;
          section.DataChanged = false;
        }
      }
    }

    /// <summary>
    /// Writes a copy of the current sections to path, without the empty ones. The open file stays
    /// open and unchanged.
    /// </summary>
    public void SaveAs(string path)
    {
      RequireOpened();
      lock (_sync)
      {
        var sections = _sections.Where(s => !s.IsEmpty).ToList();
        using (var target = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
        {
          var fileHeader = new FileHeader(_fileHeader.ChecksumType) { SectionCount = sections.Count };
          target.Write(fileHeader.ToBytes(), 0, HeaderSize);

          foreach (var section in sections)
          {
            StoreDigest(section);
            var start = target.Position;
            target.Write(section.Header.ToBytes(), 0, HeaderSize);
            ReadChunks(section.DataOffset, section.Header.DataSize, (buffer, count) => target.Write(buffer, 0, count));

            target.Seek(start + HeaderSize + section.Header.SectionCapacity, SeekOrigin.Begin);
          }

          target.SetLength(target.Position);
        }
      }
    }

    public void AddSection(Guid sectionGuid, Version dataVersion, long sectionCapacity)
    {
      RequireWritable();
      if (SectionHeader.IsEmptySectionGuid(sectionGuid))
      {
        throw new ArgumentException("A section cannot have an empty GUID", nameof(sectionGuid));
      }

      if (sectionCapacity < 0)
      {
        throw new ArgumentOutOfRangeException(nameof(sectionCapacity));
      }

      lock (_sync)
      {
        var existing = Find(sectionGuid);
        if (existing != null)
        {
          if (existing.Header.SectionCapacity == sectionCapacity)
          {
            return;
          }

          throw new ArgumentException($"Section {sectionGuid} already exists with a capacity of {existing.Header.SectionCapacity} bytes", nameof(sectionGuid));
        }

        Place(new Section { Header = new SectionHeader(sectionGuid, dataVersion, sectionCapacity), DataChanged = true });
      }
    }

    /// <summary>
    /// ClearData drops the data, GrowOnly never lowers the capacity; without ClearData the data is
    /// kept up to the new capacity.
    /// </summary>
    public void ResizeSection(Guid sectionGuid, long newSectionCapacity, ExtensibleFile.ResizeOption options)
    {
      RequireWritable();
      lock (_sync)
      {
        var section = RequireSection(sectionGuid);
        ChangeCapacity(section, TargetCapacity(section, newSectionCapacity, options), (options & ExtensibleFile.ResizeOption.ClearData) == 0);
      }
    }

    /// <summary>
    /// The section starts over empty, with the new version; GrowOnly never lowers the capacity.
    /// </summary>
    public void ReplaceSection(Guid sectionGuid, long newSectionCapacity, Version newHeaderVersion, ExtensibleFile.ResizeOption options)
    {
      RequireWritable();
      lock (_sync)
      {
        var section = RequireSection(sectionGuid);
        ChangeCapacity(section, TargetCapacity(section, newSectionCapacity, options), false);
        section.Header.Version = newHeaderVersion;
      }
    }

    public void RemoveSection(Guid sectionGuid)
    {
      RequireWritable();
      lock (_sync)
      {
        var section = RequireSection(sectionGuid);
        _sections[_sections.IndexOf(section)] = NewEmptySection(section.Offset, section.Header.SectionCapacity);
        section.Removed = true;
      }
    }

    /// <summary>
    /// cacheSize is not used: reads go through the FileStream buffer.
    /// </summary>
    public ISectionReader GetSectionReader(Guid sectionGuid, long cacheSize, bool limitedToData)
    {
      RequireOpened();
      lock (_sync)
      {
        var section = RequireSection(sectionGuid);
        VerifyData(section);
        return new SectionReader(this, section, limitedToData);
      }
    }

    public bool SectionExists(Guid sectionGuid)
    {
      RequireOpened();
      lock (_sync)
      {
        return Find(sectionGuid) != null;
      }
    }

    /// <summary>
    /// Returns null when the section does not exist.
    /// </summary>
    public SectionHeader GetSectionHeader(Guid sectionGuid)
    {
      RequireOpened();
      lock (_sync)
      {
        return Find(sectionGuid)?.Header;
      }
    }

    /// <summary>
    /// cacheSize is not used: writes go through the FileStream buffer. With autoShrinkOnClose, a
    /// writer that wrote lowers the section capacity to its data size when disposed.
    /// </summary>
    public ISectionWriter GetSectionWriter(Guid sectionGuid, long cacheSize, bool autoShrinkOnClose)
    {
      RequireWritable();
      lock (_sync)
      {
        return new SectionWriter(this, RequireSection(sectionGuid), autoShrinkOnClose);
      }
    }

    /// <summary>
    /// Saves (when writable) and closes.
    /// </summary>
    public void Close()
    {
      if (_stream == null)
      {
        return;
      }

      lock (_sync)
      {
        try
        {
          Save();
        }
        finally
        {
          Release();
        }
      }
    }

    /// <summary>
    /// Closes without writing the headers, and cuts the file back to its saved length.
    /// </summary>
    public void DiscardPendingChangesAndClose()
    {
      if (_stream == null)
      {
        return;
      }

      lock (_sync)
      {
        try
        {
          if (_writable)
          {
            _stream.SetLength(_savedLength);
          }
        }
        finally
        {
          Release();
        }
      }
    }

    public void Dispose()
    {
      Close();
    }

    #region Reader and writer access

    internal void ReadData(Section section, long position, byte[] buffer, int offset, int count)
    {
      lock (_sync)
      {
        RequireLive(section);
        ReadFileAt(section.DataOffset + position, buffer, offset, count);
      }
    }

    internal void WriteData(Section section, long position, byte[] buffer, int offset, int count)
    {
      lock (_sync)
      {
        RequireLive(section);
        if (position + count > section.Header.SectionCapacity)
        {
          throw new IOException($"Writing {count} bytes at {position} goes past the capacity of section {section.Header.Guid} ({section.Header.SectionCapacity} bytes)");
        }

        _stream.Seek(section.DataOffset + position, SeekOrigin.Begin);
        _stream.Write(buffer, offset, count);
        section.Header.UpdateMaxPositionReached(position + count);
        section.DataChanged = true;
      }
    }

    internal void ClearData(Section section)
    {
      lock (_sync)
      {
        RequireLive(section);
        section.Header.DataSize = 0;
        section.DataChanged = true;
      }
    }

    /// <summary>
    /// Lowers the capacity to the data size where the room given up can stand as an empty section.
    /// </summary>
    internal void ShrinkToData(Section section)
    {
      lock (_sync)
      {
        if (section.Removed || !_writable)
        {
          return;
        }

        var leftover = section.Header.SectionCapacity - section.Header.DataSize;
        if (leftover >= HeaderSize)
        {
          ShrinkInPlace(section, section.Header.DataSize);
        }
      }
    }

    #endregion

    #region Chain management

    private static long TargetCapacity(Section section, long newSectionCapacity, ExtensibleFile.ResizeOption options)
    {
      if (newSectionCapacity < 0)
      {
        throw new ArgumentOutOfRangeException(nameof(newSectionCapacity));
      }

      return (options & ExtensibleFile.ResizeOption.GrowOnly) != 0 ? Math.Max(section.Header.SectionCapacity, newSectionCapacity) : newSectionCapacity;
    }

    private void ChangeCapacity(Section section, long newCapacity, bool keepData)
    {
      var header = section.Header;
      if (!keepData || header.DataSize > newCapacity)
      {
        header.DataSize = keepData ? newCapacity : 0;
        section.DataChanged = true;
      }

      var capacity = header.SectionCapacity;
      if (newCapacity == capacity)
      {
        return;
      }

      if (newCapacity < capacity && capacity - newCapacity >= HeaderSize)
      {
        ShrinkInPlace(section, newCapacity);
      }
      else if (newCapacity > capacity && section == _sections[_sections.Count - 1])
      {
        // The room past the last section was free at the last save.
        EnsureRoom(section.DataOffset + newCapacity);
        header.SectionCapacity = newCapacity;
      }
      else
      {
        Relocate(section, newCapacity);
      }
    }

    private void ShrinkInPlace(Section section, long newCapacity)
    {
      var leftover = section.Header.SectionCapacity - newCapacity;
      section.Header.SectionCapacity = newCapacity;
      _sections.Insert(_sections.IndexOf(section) + 1, NewEmptySection(section.End, leftover - HeaderSize));
    }

    /// <summary>
    /// Moves the section to new room and copies its data there; its old room becomes an empty
    /// section, kept out of use until the next save.
    /// </summary>
    private void Relocate(Section section, long newCapacity)
    {
      var header = section.Header;
      var index = _sections.IndexOf(section);
      var oldOffset = section.Offset;
      var oldCapacity = header.SectionCapacity;
      var dataSize = header.DataSize;

      _sections[index] = NewEmptySection(oldOffset, oldCapacity);
      header.SectionCapacity = newCapacity;
      try
      {
        Place(section);
      }
      catch
      {
        header.SectionCapacity = oldCapacity;
        section.Offset = oldOffset;
        _sections[index] = section;
        throw;
      }

      var targetOffset = section.DataOffset;
      ReadChunks(oldOffset + HeaderSize, dataSize, (buffer, count) =>
      {
        WriteFileAt(targetOffset, buffer, count);
        targetOffset += count;
      });
    }

    /// <summary>
    /// Puts the section into the first reusable empty section that fits it exactly or with room
    /// for another header, or else after the last section.
    /// </summary>
    private void Place(Section section)
    {
      var capacity = section.Header.SectionCapacity;
      for (var i = 0; i < _sections.Count; i++)
      {
        var free = _sections[i];
        if (!free.IsEmpty || !free.Reusable)
        {
          continue;
        }

        var room = free.Header.SectionCapacity;
        if (room == capacity)
        {
          section.Offset = free.Offset;
          _sections[i] = section;
          return;
        }

        if (room >= capacity + HeaderSize)
        {
          section.Offset = free.Offset;
          free.Offset = section.End;
          free.Header.SectionCapacity = room - capacity - HeaderSize;
          _sections.Insert(i, section);
          return;
        }
      }

      var offset = ChainEnd;
      EnsureRoom(offset + HeaderSize + capacity);
      section.Offset = offset;
      _sections.Add(section);
    }

    private void EnsureRoom(long end)
    {
      var limit = _expandable ? ExtensibleFile.MaximumFileCapacity : _capacity;
      if (end > limit)
      {
        throw new IOException($"Not enough room in {_path}: {end} bytes needed, the capacity is {limit} bytes");
      }

      if (end > _stream.Length)
      {
        _stream.SetLength(end);
      }
    }

    /// <summary>
    /// Joins neighbouring empty sections and drops an empty section at the end of the chain.
    /// </summary>
    private void MergeEmptySections()
    {
      for (var i = 0; i < _sections.Count - 1;)
      {
        if (_sections[i].IsEmpty && _sections[i + 1].IsEmpty)
        {
          _sections[i].Header.SectionCapacity += HeaderSize + _sections[i + 1].Header.SectionCapacity;
          _sections.RemoveAt(i + 1);
        }
        else
        {
          i++;
        }
      }

      if (_sections.Count > 0 && _sections[_sections.Count - 1].IsEmpty)
      {
        _sections.RemoveAt(_sections.Count - 1);
      }
    }

    private static Section NewEmptySection(long offset, long capacity)
    {
      var header = new SectionHeader(SectionHeader.EmptySectionGuid, new Version(), capacity);
      return new Section { Header = header, Offset = offset };
    }

    private Section Find(Guid sectionGuid)
    {
      if (SectionHeader.IsEmptySectionGuid(sectionGuid))
      {
        return null;
      }

      return _sections.FirstOrDefault(s => s.Header.Guid == sectionGuid);
    }

    private Section RequireSection(Guid sectionGuid)
    {
      var section = Find(sectionGuid);
      if (section == null)
      {
        throw new ArgumentException($"Section {sectionGuid} does not exist", nameof(sectionGuid));
      }

      return section;
    }

    #endregion

    #region Loading and checks

    private void Load()
    {
      if (_stream.Length < HeaderSize)
      {
        throw new InvalidDataException(_path + " is not an extensible file");
      }

      var raw = ReadHeaderAt(0);
      var guidBytes = new byte[16];
      Buffer.BlockCopy(raw, 0, guidBytes, 0, 16);
      if (new Guid(guidBytes) != FileHeader.ContainerGuid)
      {
        throw new InvalidDataException(_path + " is not an extensible file");
      }

      if (!BaseHeader.ChecksumMatches(raw))
      {
        throw new FileIntegrityException($"The file header of {_path} does not match its checksum");
      }

      var fileHeader = new FileHeader(ChecksumType.NoChecksum);
      fileHeader.FromBytes(raw);
      if (fileHeader.FormatVersion != ExtensibleFile.CurrentFormatVersion)
      {
        throw new InvalidDataException($"{_path} has the unknown format version {fileHeader.FormatVersion}");
      }

      long offset = HeaderSize;
      for (var i = 0; i < fileHeader.SectionCount; i++)
      {
        if (offset + HeaderSize > _stream.Length)
        {
          throw new FileIntegrityException($"{_path} ends inside its section table");
        }

        var sectionRaw = ReadHeaderAt(offset);
        if (!BaseHeader.ChecksumMatches(sectionRaw))
        {
          throw new FileIntegrityException($"Section header {i} of {_path} does not match its checksum");
        }

        var header = new SectionHeader(SectionHeader.EmptySectionGuid);
        header.FromBytes(sectionRaw);
        var section = new Section { Header = header, Offset = offset, Reusable = true };
        if (section.End > _stream.Length)
        {
          throw new FileIntegrityException($"Section {header.Guid} runs past the end of {_path}");
        }

        _sections.Add(section);
        offset = section.End;
      }

      _fileHeader = fileHeader;
    }

    /// <summary>
    /// With ChecksumType.Sha2, checks once per opening that a section's saved data matches its
    /// digest.
    /// </summary>
    private void VerifyData(Section section)
    {
      if (_fileHeader.ChecksumType != ChecksumType.Sha2 || section.DataChanged || section.Verified)
      {
        return;
      }

      var digest = ComputeDigest(section);
      for (var i = 0; i < DigestSize; i++)
      {
        if (digest[i] != section.Header.Padding[i])
        {
          throw new FileIntegrityException($"The data of section {section.Header.Guid} in {_path} does not match its checksum");
        }
      }

      section.Verified = true;
    }

    /// <summary>
    /// With ChecksumType.Sha2, keeps the digest of data changed since the last save in the header
    /// padding.
    /// </summary>
    private void StoreDigest(Section section)
    {
      if (!section.IsEmpty && section.DataChanged && _fileHeader.ChecksumType == ChecksumType.Sha2)
      {
        Buffer.BlockCopy(ComputeDigest(section), 0, section.Header.Padding, 0, DigestSize);
      }
    }

    private byte[] ComputeDigest(Section section)
    {
      using (var sha = SHA256.Create())
      {
        ReadChunks(section.DataOffset, section.Header.DataSize, (buffer, count) => sha.TransformBlock(buffer, 0, count, null, 0));
        sha.TransformFinalBlock(new byte[0], 0, 0);
        return sha.Hash;
      }
    }

    private void RequireOpened()
    {
      if (_stream == null)
      {
        throw new ObjectDisposedException(nameof(ExtensibleFile), "The file is closed");
      }
    }

    private void RequireWritable()
    {
      RequireOpened();
      if (!_writable)
      {
        throw new InvalidOperationException(_path + " is open read-only");
      }
    }

    private static void RequireLive(Section section)
    {
      if (section.Removed)
      {
        throw new ObjectDisposedException(nameof(ISectionReader), $"Section {section.Header.Guid} was removed or its file closed");
      }
    }

    private void Release()
    {
      foreach (var section in _sections)
      {
        section.Removed = true;
      }

      _sections.Clear();
      _stream?.Dispose();
      _stream = null;
      _fileHeader = null;
      _path = null;
    }

    #endregion

    #region File access

    private byte[] ReadHeaderAt(long offset)
    {
      var raw = new byte[HeaderSize];
      ReadFileAt(offset, raw, 0, HeaderSize);
      return raw;
    }

    private void ReadFileAt(long offset, byte[] buffer, int index, int count)
    {
      _stream.Seek(offset, SeekOrigin.Begin);
      while (count > 0)
      {
        var read = _stream.Read(buffer, index, count);
        if (read == 0)
        {
          throw new EndOfStreamException($"{_path} ends at {_stream.Length} bytes");
        }

        index += read;
        count -= read;
      }
    }

    /// <summary>
    /// Reads count bytes from offset in chunks of at most CopyChunkSize, handing each to consume.
    /// </summary>
    private void ReadChunks(long offset, long count, Action<byte[], int> consume)
    {
      var buffer = new byte[(int)Math.Min(CopyChunkSize, Math.Max(1, count))];
      for (long done = 0; done < count;)
      {
        var chunk = (int)Math.Min(buffer.Length, count - done);
        ReadFileAt(offset + done, buffer, 0, chunk);
        consume(buffer, chunk);
        done += chunk;
      }
    }

    private void WriteFileAt(long offset, byte[] buffer, int count = -1)
    {
      _stream.Seek(offset, SeekOrigin.Begin);
      _stream.Write(buffer, 0, count < 0 ? buffer.Length : count);
    }

    #endregion
  }
}
