/*
 * Exercises the sectioned extensible file. Sections are added with a GUID, a version and a
 * capacity, written and read through per-section writers and readers, and kept on disk by Save.
 * Each test works in its own temporary folder, which the constructor creates and Dispose deletes
 * with its contents. The tests check several behaviours: saved sections survive reopening, resize,
 * replace, remove and SaveAs carry over, unsaved changes can be discarded, and foreign or
 * corrupted bytes are refused. They also check that writers stay within their section, that a
 * fixed-capacity file reuses freed room only after Save, and that versions print and parse.
 */
using System;
using System.IO;
using System.Linq;
using BaseUtil.Net.MemoryZone;
using Minoza.Foundation.ExtensibleFile;
using Xunit;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace MinozaFoundationExtensibleFile.Tests
{
  /// <summary>
  /// A plain value type written and read whole by reference, to check that a struct's fields come
  /// back as written.
  /// </summary>
  public struct Pair
  {
    public int A;
    public double B;
  }

  public class ExtensibleFileTests : IDisposable
  {
    private static readonly Version V1 = new Version(1, 0, VersionQualifier.Release, 1);
    private static readonly Version V2 = new Version(2, 1, VersionQualifier.UM, 0);
    private readonly Guid _a = Guid.NewGuid(), _b = Guid.NewGuid(), _c = Guid.NewGuid();
    /// <summary>
    /// A fresh folder name per test instance, so tests never share files.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "xf-" + Guid.NewGuid());

    public ExtensibleFileTests()
    {
      Directory.CreateDirectory(_dir);
    }

    public void Dispose()
    {
      Directory.Delete(_dir, true);
    }

    private string PathOf(string name) => Path.Combine(_dir, name);

    /// <summary>
    /// Opens with OpenOrCreate, so a missing path yields a new empty file; it is read-only and
    /// passes a capacity of -1 unless the caller asks otherwise.
    /// </summary>
    private static ExtensibleFile OpenFile(string path, bool readOnly = true, long capacity = -1)
    {
      var file = new ExtensibleFile(ExtensibleFile.ExtensibleFileType.UserData, ChecksumType.Sha2);
      file.Open(path, FileMode.OpenOrCreate, capacity, readOnly);
      return file;
    }

    /// <summary>
    /// Writes with autoShrinkOnClose off, so the section keeps the capacity it was added with; the
    /// default writer shrinks the section to the data written, as
    /// WriterShrinksTheSectionOnCloseAndKeepsWithinIt shows.
    /// </summary>
    private static void WriteBytes(ExtensibleFile file, Guid section, params byte[] data)
    {
      using (var writer = file.GetSectionWriter(section, autoShrinkOnClose: false))
      {
        writer.Write(data, 0, data.Length);
      }
    }

    private static byte[] ReadBytes(ExtensibleFile file, Guid section)
    {
      using (var reader = file.GetSectionReader(section))
      {
        return reader.ReadAllBytes();
      }
    }

    [Fact]
    public void SectionsWrittenAndSavedReadBackAfterReopening()
    {
      var path = PathOf("a.odat");
      var zone = new MemoryAllocator<short>(3).Allocate(3, 3);
      zone[0] = 7; zone[1] = -8; zone[2] = 9;
      using (var file = new ExtensibleFile(ExtensibleFile.ExtensibleFileType.UserData, ChecksumType.Sha2))
      {
        file.Open(path, FileMode.Create);
        // Sections are listed in the order they were added, as SectionGuids shows after reopening.
        file.AddSection(_a, V1, 64);
        file.AddSection(_b, V2, 16);
        file.AddSection(_c, V1, 16);
        using (var writer = file.GetSectionWriter(_a))
        {
          var pair = new Pair { A = 1, B = 2.5 };
          // The struct, then an int, a uint and a long must be read back in the same order and
          // with the same types.
          writer.Write(ref pair);
          writer.Write(-3);
          writer.Write(4u);
          writer.Write(5L);
        }
        using (var writer = file.GetSectionWriter(_b))
        {
          // Only the three bytes from index 1, the values 2, 3 and 4, land in the section.
          writer.Write(new byte[] { 1, 2, 3, 4, 5 }, 1, 3);
        }
        using (var writer = file.GetSectionWriter(_c))
        {
          writer.Write(zone);
        }
        file.Save();
      }

      using (var file = OpenFile(path))
      {
        Assert.Equal(new[] { _a, _b, _c }, file.SectionGuids);
        using (var reader = file.GetSectionReader(_a))
        {
          var pair = new Pair();
          reader.Read(ref pair);
          Assert.Equal(new Pair { A = 1, B = 2.5 }, pair);
          Assert.Equal(-3, reader.ReadInt());
          Assert.Equal(4u, reader.ReadUnsignedInt());
          Assert.Equal(5L, reader.ReadLong());
        }
        Assert.Equal(V2, file.GetSectionHeader(_b).Version);
        Assert.Equal(new byte[] { 2, 3, 4 }, ReadBytes(file, _b));
        var copy = new MemoryAllocator<short>(3).Allocate(3, 3);
        using (var reader = file.GetSectionReader(_c))
        {
          reader.Read(copy);
        }
        Assert.Equal(new short[] { 7, -8, 9 }, new[] { copy[0], copy[1], copy[2] });
      }
    }

    [Fact]
    public void SectionsAreResizedReplacedRemovedAndSavedAs()
    {
      var path = PathOf("b.odat");
      var copyPath = PathOf("copy.odat");
      using (var file = OpenFile(path, readOnly: false))
      {
        file.AddSection(_a, V1, 100);
        file.AddSection(_b, V1, 50);
        file.AddSection(_c, V1, 10);
        WriteBytes(file, _a, 1, 2, 3);
        WriteBytes(file, _b, 4, 5);
        file.Save();

        // GrowOnly raises _a from 100 to 300 and keeps its three bytes; ReplaceSection gives _b a
        // new empty section of capacity 20 and version V2, dropping its two bytes.
        file.ResizeSection(_a, 300, ExtensibleFile.ResizeOption.GrowOnly);
        file.ReplaceSection(_b, 20, V2);
        file.RemoveSection(_c);
        Assert.Null(file.GetSectionHeader(_c));
        // SaveAs writes the changed state to the copy; the loop below shows the original path
        // holds the same state afterwards.
        file.SaveAs(copyPath);
      }

      foreach (var saved in new[] { path, copyPath })
      {
        using (var file = OpenFile(saved))
        {
          Assert.Equal(new[] { _a, _b }, file.SectionGuids);
          Assert.Equal(300, file.GetSectionHeader(_a).SectionCapacity);
          Assert.Equal(new byte[] { 1, 2, 3 }, ReadBytes(file, _a));
          var b = file.GetSectionHeader(_b);
          Assert.Equal(new object[] { 20L, 0L, V2 }, new object[] { b.SectionCapacity, b.DataSize, b.Version });
        }
      }

      using (var file = OpenFile(path, readOnly: false))
      {
        // Without GrowOnly, the resize to 40 leaves _a with no data, although 40 bytes would hold
        // its three.
        file.ResizeSection(_a, 40);
        Assert.Equal(0, file.GetSectionHeader(_a).DataSize);
      }
    }

    [Fact]
    public void DiscardLeavesTheFileAsLastSaved()
    {
      var path = PathOf("c.odat");
      using (var file = OpenFile(path, readOnly: false))
      {
        file.AddSection(_a, V1, 10);
        WriteBytes(file, _a, 1, 2);
        file.Save();
      }
      var savedLength = new FileInfo(path).Length;

      // DiscardPendingChangesAndClose undoes every change here, including growing and removing the
      // saved section: the length, the section list, _a's capacity of 10 and its bytes all match
      // the last Save.
      var changed = OpenFile(path, readOnly: false);
      changed.AddSection(_b, V1, 1000);
      WriteBytes(changed, _b, 9, 9, 9);
      changed.ResizeSection(_a, 500, ExtensibleFile.ResizeOption.GrowOnly);
      changed.RemoveSection(_a);
      changed.AddSection(_c, V1, 10);
      WriteBytes(changed, _c, 7, 7, 7);
      changed.DiscardPendingChangesAndClose();

      Assert.Equal(savedLength, new FileInfo(path).Length);
      using (var file = OpenFile(path))
      {
        Assert.Equal(new[] { _a }, file.SectionGuids);
        Assert.Equal(10, file.GetSectionHeader(_a).SectionCapacity);
        Assert.Equal(new byte[] { 1, 2 }, ReadBytes(file, _a));
      }
    }

    [Fact]
    public void ForeignAndCorruptFilesAreRefused()
    {
      var foreign = PathOf("foreign.odat");
      // A file of 300 arbitrary bytes is refused at open with InvalidDataException rather than
      // read as sections.
      File.WriteAllBytes(foreign, Enumerable.Range(0, 300).Select(i => (byte)i).ToArray());
      Assert.Throws<InvalidDataException>(() => OpenFile(foreign));

      var path = PathOf("d.odat");
      using (var file = OpenFile(path, readOnly: false))
      {
        file.AddSection(_a, V1, 8);
        // There is no Save before disposal, yet the reopened file still has section _a, as the
        // integrity failure on reading it shows.
        WriteBytes(file, _a, 1, 2, 3, 4);
      }
      var bytes = File.ReadAllBytes(path);
      // The test takes section data to start two section-header sizes into the file; flipping a
      // byte there lets the open succeed, and the damage is reported only when _a is read.
      var dataOffset = 2 * ExtensibleFile.SectionHeaderByteSize;

      bytes[dataOffset + 1] ^= 0xFF;
      File.WriteAllBytes(path, bytes);
      using (var file = OpenFile(path))
      {
        Assert.Null(file.GetSectionHeader(_b));
        Assert.Throws<FileIntegrityException>(() => file.GetSectionReader(_a));
      }

      // A byte 20 before the data offset lies in the header area, so this damage makes the open
      // itself fail.
      bytes[dataOffset - 20] ^= 0xFF;
      File.WriteAllBytes(path, bytes);
      Assert.Throws<FileIntegrityException>(() => OpenFile(path));
    }

    [Fact]
    public void WriterShrinksTheSectionOnCloseAndKeepsWithinIt()
    {
      using (var file = OpenFile(PathOf("e.odat"), readOnly: false))
      {
        file.AddSection(_a, V1, 1000);
        file.AddSection(_b, V1, 10);
        // The default writer can also seek and read: after it writes four bytes, reading an int
        // returns them, and a second read runs past the end of the data.
        using (var writer = file.GetSectionWriter(_a))
        {
          writer.Write(0x01020304);
          writer.Seek(0, SeekOrigin.Begin);
          Assert.Equal(0x01020304, writer.ReadInt());
          Assert.Throws<EndOfStreamException>(() => writer.ReadInt());
        }
        // Closing the default writer shrank _a from 1000 to the 4 bytes written, so writing 8 more
        // bytes now throws; adding _b, which already exists, throws ArgumentException.
        Assert.Equal(4, file.GetSectionHeader(_a).SectionCapacity);
        using (var writer = file.GetSectionWriter(_a))
        {
          Assert.Throws<IOException>(() => writer.Write(1L));
        }
        Assert.Throws<ArgumentException>(() => file.AddSection(_b, V1, 11));
      }
    }

    [Fact]
    public void FixedCapacityFileReusesRoomFreedBySave()
    {
      var path = PathOf("f.odat");
      using (var file = OpenFile(path, readOnly: false, capacity: 1024))
      {
        // In a fixed 1024-byte file, 500 + 100 fits but another 500 does not; removing _a frees no
        // room until Save, so adding 300 fails before the Save and succeeds after it.
        file.AddSection(_a, V1, 500);
        file.AddSection(_b, V1, 100);
        Assert.Throws<IOException>(() => file.AddSection(_c, V1, 500));
        file.RemoveSection(_a);
        Assert.Throws<IOException>(() => file.AddSection(_c, V1, 300));
        file.Save();
        file.AddSection(_c, V1, 300);
        WriteBytes(file, _c, 5);
      }

      // The file stays exactly 1024 bytes, and _c is now listed before _b.
      Assert.Equal(1024, new FileInfo(path).Length);
      using (var file = OpenFile(path))
      {
        Assert.Equal(new[] { _c, _b }, file.SectionGuids);
        Assert.Equal(new byte[] { 5 }, ReadBytes(file, _c));
      }
    }

    [Fact]
    public void VersionPrintsAndParsesEveryQualifier()
    {
      // The printed form runs major, minor, qualifier, number, attribute and attribute number,
      // here 1, 2, UM, 3, T and 4.
      Assert.Equal("1.2UM3T4", new Version(1, 2, VersionQualifier.UM, 3, VersionOptionalAttribute.Test, 4).ToString());
      // Every qualifier survives ToString followed by FromString; a string without an attribute
      // parses with only the qualifier and number set.
      foreach (VersionQualifier qualifier in Enum.GetValues(typeof(VersionQualifier)))
      {
        var version = new Version(1, 2, qualifier, 3, VersionOptionalAttribute.Qualified, 4);
        Assert.Equal(version, Version.FromString(version.ToString()));
      }
      Assert.Equal(new Version(5, 6, VersionQualifier.Beta, 7), Version.FromString("5.6B7"));
    }
  }
}
