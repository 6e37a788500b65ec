using System;
using System.Collections.Generic;
using System.IO;
using Minoza.DataComponent.RawData;
using Minoza.Foundation.ExtensibleFile;
using Size = Minoza.DataComponent.RawCycleStream.Size;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace Minoza.DataComponent
{
    public enum RawCycleStreamMode
    {
        None,
        ReadOnly,
        ReadWrite,
    }

    /// <summary>
    /// How the cycles of a file are placed: on a grid of positions, one after the other, or
    /// one after the other in a ring.
    /// </summary>
    public enum RawCycleDataPlacementType
    {
        Unknown,
        Positional,
        Historical,
        CircularHistorical,
        Sparse,
        AscanWhereCscanOnlyAtTakeOffPoint,
    }

    public enum RawCycleDataFileType
    {
        Nde,
        ODAT,
        RawCycleDataFileIndexedCycles,
        Ovd,
    }

    /// <summary>
    /// Hands out the sections of an extensible file.
    /// </summary>
    public interface ISectionAllocator
    {
        SectionHeader GetSectionHeader(Guid sectionGuid);
        SectionHeader AddSectionHeader(Guid sectionGuid, Version dataVersion, long sectionCapacity);
        ISectionReader GetSectionReader(Guid sectionGuid);
        ISectionWriter GetSectionWriter(Guid sectionGuid, bool autoShrinkOnClose);
        bool SectionExists(Guid sectionGuid);
    }

    /// <summary>
    /// A stream raw cycles are read from.
    /// </summary>
    public interface IRawCycleSourceStream
    {
    }

    /// <summary>
    /// A stream raw cycles are written to; it tells when its capacity changes.
    /// </summary>
    public interface IRawCycleDestinationStream
    {
        event CapacityChangeHandler CapacityChangeOccured;
    }

    /// <summary>
    /// A recorded data file: raw cycles by position, their descriptors, and the setup, preview,
    /// law file and overlay blobs stored beside them.
    /// </summary>
    public interface IRawCycleFile
    {
        string Name { get; }
        bool IsOpen { get; }
        RawCycleStreamMode StreamMode { get; }
        RawCycleDataPlacementType DataPlacement { get; }
        string FileFormatVersion { get; }
        RawCycleDataFileType FileType { get; }
        bool UseCache { get; }
        event Action UseCacheChanged;
        string FileMXUVersion { get; }
        string FileOriginalMXUVersion { get; }

        void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType, Size dataAreaPatchSize, string ndeVersion = null);
        bool Open(string fullFilePathName, RawCycleStreamMode mode, FileMode fileMode, bool deleteFileOnClose, FileShare fileShare = FileShare.None);
        void Initialize();
        void Save(string ndeVersion = null);
        void SaveAndClose(string ndeVersion = null);
        void DiscardAndClose();

        bool HasPreviewSection();
        bool HasBusinessSetupSection();
        bool HasModelSetupSection();
        bool HasDescriptorSection();
        bool HasDataSection();

        byte[] ReadPreview(ref Version version);
        void WritePreview(byte[] buffer, Version version);
        byte[] ReadBusinessSetup(ref Version version);
        void WriteBusinessSetup(byte[] buffer, Version version);
        byte[] ReadModelSetup(ref Version version);
        void WriteModelSetup(byte[] buffer, Version version);
        void WriteDomainSetup(string jsonDomain, string ndeVersion = null);
        byte[] ReadLawFile(uint groupId);
        void WriteLawFile(uint groupId, byte[] buffer);
        byte[] ReadCustomOverlayFile();
        string ReadCustomOverlayFileName();
        void WriteCustomOverlay(byte[] buffer, string customOverlayFileName);
        bool ReadHistoricalHeadTail(out long head, out long tail);

        Size GetPatchSize();
        void SetPatchSize(Size capacity);
        Position GetPositionMin();
        Position GetPositionMax();
        IReadOnlyList<Position> GetAllPositions();
        IReadOnlyList<IRawCycleDescriptor> GetDescriptors();
        PositionStatus ReadAt(Position position, out IRawCycleData rawCycleData);
        PositionStatus WriteAt(Position position, IRawCycleData rawCycleData);
        bool WriteNext(IRawCycleData rawCycleData);
        PositionStatus OverwriteRawCscanAt(Position position, IRawCycleData rawCycleData);
        bool ReadFiringContextAt(Position position, out short firingContext);
        void Clear();
        void ClearAndResizeDataSection(long dataSectionNewSizeInBytes, Size capacity);
        uint ComputeChecksumOnData();
    }
}
