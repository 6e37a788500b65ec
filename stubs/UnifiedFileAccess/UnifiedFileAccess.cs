// Stand-in for the maker's native UnifiedFileAccess.dll: replaces the P/Invoke class of the same name
// (025_Minoza/src/RAWCycleDataFile/RawCycleFile/NdeFile/Hdf5/UnifiedFileAccess.cs) with the members
// 025 calls. The storage is a real HDF5 file written through Debian's libhdf5 (LibHdf5.cs):
//   /                         attribute FileFormatVersion
//   /UFA/ApplicationInfo      attributes CompanyName, ApplicationName, ApplicationVersion,
//                             OriginalApplicationVersion, Notice
//   /UFA/DomainSetup, /UFA/CustomOverlay          UTF-8 strings
//   /UFA/Domain/Config<n>     grid attributes; Amplitude (int16 scan x index x point) or
//                             TfmAmplitude (float32 scan x column x row), Status or TfmStatus
//                             (uint8 scan x index), FiringSource (int16 scan x index), LawFile
//   /<application path>       application datasets (opaque elements), strings and attributes
using System;
using System.Globalization;
using System.IO;
using System.Text;
using static Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5.LibHdf5;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5
{
    /// <summary>
    /// Keeps the layout described above in an HDF5 file. Callers get a file handle from Open,
    /// Create or CreateFromDataDescriptors, pass it to the other members, and release it with
    /// Close. Most members throw ArgumentException on an unknown file handle, but Close passes over
    /// one. A domain is described first on a builder handle. CreateFromDataDescriptors then writes
    /// one group per config, holding grid attributes and amplitude, status and firing-source
    /// datasets; a TFM config gets float amplitudes with RowCount points per cell. Cell reads and
    /// writes return false when the dataset is missing or the block leaves it. Text comes back in
    /// two calls, a length first and then a copy into the caller's buffer.
    /// </summary>
    internal static class UnifiedFileAccess
    {
        public enum AllocationTime
        {
            Default = 0,
            Early,
            Late,
            Incremental
        }

        private const string ApplicationInfoPath = "UFA/ApplicationInfo";
        private const string DomainPath = "UFA/Domain";
        private const string DomainSetupPath = "UFA/DomainSetup";
        private const string CustomOverlayPath = "UFA/CustomOverlay";
        private const string FormatVersionName = "FileFormatVersion";
        private const string AmplitudeName = "Amplitude";
        private const string StatusName = "Status";
        private const string TfmAmplitudeName = "TfmAmplitude";
        private const string TfmStatusName = "TfmStatus";
        private const string FiringSourceName = "FiringSource";
        private const string LawFileName = "LawFile";

        private sealed class ConfigDescription
        {
            public long ScanCellCount;
            public long IndexCellCount;
            public long BeamCount;
            public long AscanPointCount;
            public long MaximumGateCount;
            public bool HasAscanData;
            public bool HasCscanData;
            public long AscanSampleMin;
            public long AscanSampleMax;
            public bool IsRaster;
            public bool HasTfmData;
            public bool HasFmcData;
            public long ColumnCount;
            public long RowCount;
            public AllocationTime AllocationTime;
            public long[] ChunkSize;
        }

        private sealed class DomainBuilder : ConfigBuilder<ConfigDescription>
        {
        }

        private static readonly HandleTable<DomainBuilder> Builders = new HandleTable<DomainBuilder>();
        private static readonly FileTable Files = new FileTable("Invalid UnifiedFileAccess file handle");

        private static long FileId(IntPtr h5file) => Files.FileId(h5file);

        private static string ConfigPath(long configId) => $"{DomainPath}/Config{configId}";

        #region Files

        internal static IntPtr Open(byte[] filename, bool isReadOnly)
        {
            string path = Encoding.UTF8.GetString(filename).TrimEnd('\0');
            if (!IsFormatValid(path))
                return IntPtr.Zero;
            long file = H5Fopen(path, isReadOnly ? H5F_ACC_RDONLY : H5F_ACC_RDWR, H5P_DEFAULT);
            return file < 0 ? IntPtr.Zero : Files.Add(file);
        }

        internal static IntPtr Create(string filename, bool isOverwritten, string fileFormatVersion, string companyName, string applicationName, string applicationVersion, string notice)
        {
            long file = H5Fcreate(filename, isOverwritten ? H5F_ACC_TRUNC : H5F_ACC_EXCL, H5P_DEFAULT, H5P_DEFAULT);
            if (file < 0)
                return IntPtr.Zero;
            EnsureGroup(file, ApplicationInfoPath);
            WriteAttributeText(file, ApplicationInfoPath, "OriginalApplicationVersion", applicationVersion);
            WriteInfo(file, fileFormatVersion, companyName, applicationName, applicationVersion, notice);
            EnsureGroup(file, DomainPath);
            WriteAttributeText(file, DomainPath, "ConfigCount", "0");
            return Files.Add(file);
        }

        internal static IntPtr CreateFromDataDescriptors(string filename, IntPtr h5builder, bool isOverwritten, string fileFormatVersion, string companyName, string applicationName, string applicationVersion, string notice, bool useChunks)
        {
            var builder = Builders.Get(h5builder) ?? throw new ArgumentException("Invalid domain builder handle");
            IntPtr handle = Create(filename, isOverwritten, fileFormatVersion, companyName, applicationName, applicationVersion, notice);
            if (handle == IntPtr.Zero)
                return handle;
            long file = FileId(handle);
            WriteAttributeText(file, DomainPath, "ConfigCount", builder.Configs.Count.ToString(CultureInfo.InvariantCulture));
            for (int configId = 0; configId < builder.Configs.Count; configId++)
                CreateConfig(file, configId, builder.Configs[configId], useChunks);
            return handle;
        }

        private static void CreateConfig(long file, long configId, ConfigDescription config, bool useChunks)
        {
            string path = ConfigPath(configId);
            EnsureGroup(file, path);
            long pointCount = config.HasTfmData ? config.RowCount : config.AscanPointCount;
            void Attribute(string name, object value) => WriteAttributeValue(file, path, name, value);
            Attribute("ScanCellCount", config.ScanCellCount);
            Attribute("IndexCellCount", config.IndexCellCount);
            Attribute("PointCount", pointCount);
            Attribute("BeamCount", config.BeamCount);
            Attribute("MaximumGateCount", config.MaximumGateCount);
            Attribute("HasAscanData", config.HasAscanData);
            Attribute("HasCscanData", config.HasCscanData);
            Attribute("AscanSampleMin", config.AscanSampleMin);
            Attribute("AscanSampleMax", config.AscanSampleMax);
            Attribute("IsRaster", config.IsRaster);
            Attribute("HasTfmData", config.HasTfmData);
            Attribute("HasFmcData", config.HasFmcData);
            Attribute("ColumnCount", config.ColumnCount);

            // Without the builder's chunk shape, one chunk holds one scan cell.
            long[] chunk = useChunks && config.ChunkSize != null
                ? config.ChunkSize
                : new[] { 1L, Math.Max(config.IndexCellCount, 1), Math.Max(pointCount, 1) };
            var gridDims = new[] { config.ScanCellCount, config.IndexCellCount };
            var gridChunk = new[] { chunk[0], chunk.Length > 1 ? chunk[1] : config.IndexCellCount };
            int allocation = (int)config.AllocationTime;

            long amplitudeType = config.HasTfmData ? NativeFloat : NativeShort;
            string amplitudeName = config.HasTfmData ? TfmAmplitudeName : AmplitudeName;
            string statusName = config.HasTfmData ? TfmStatusName : StatusName;
            H5Dclose(CreateDataset(file, $"{path}/{amplitudeName}", amplitudeType, new[] { config.ScanCellCount, config.IndexCellCount, pointCount }, chunk, 0, allocation));
            H5Dclose(CreateDataset(file, $"{path}/{statusName}", NativeUChar, gridDims, gridChunk, 0, allocation));
            H5Dclose(CreateDataset(file, $"{path}/{FiringSourceName}", NativeShort, gridDims, gridChunk, 0, allocation));
        }

        internal static void Flush(IntPtr h5file) => H5Fflush(FileId(h5file), H5F_SCOPE_GLOBAL);

        internal static void Close(ref IntPtr h5file)
        {
            Files.Close(h5file);
            h5file = IntPtr.Zero;
        }

        /// <summary>
        /// An HDF5 file carrying this library's format version and application information.
        /// </summary>
        internal static bool IsFormatValid(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path) || H5Fis_hdf5(path) <= 0)
                return false;
            long file = H5Fopen(path, H5F_ACC_RDONLY, H5P_DEFAULT);
            if (file < 0)
                return false;
            try
            {
                return ReadAttribute(file, "/", FormatVersionName) != null && LibHdf5.Exists(file, ApplicationInfoPath);
            }
            finally
            {
                H5Fclose(file);
            }
        }

        internal static ulong GetFileSize(IntPtr h5file)
        {
            long file = FileId(h5file);
            H5Fflush(file, H5F_SCOPE_GLOBAL);
            return H5Fget_filesize(file, out ulong size) < 0 ? 0 : size;
        }

        private static void WriteInfo(long file, string fileFormatVersion, string companyName, string applicationName, string applicationVersion, string notice)
        {
            WriteAttributeText(file, "/", FormatVersionName, fileFormatVersion);
            WriteAttributeText(file, ApplicationInfoPath, "CompanyName", companyName);
            WriteAttributeText(file, ApplicationInfoPath, "ApplicationName", applicationName);
            WriteAttributeText(file, ApplicationInfoPath, "ApplicationVersion", applicationVersion);
            WriteAttributeText(file, ApplicationInfoPath, "Notice", notice);
        }

        internal static void WriteApplicationInfo(IntPtr h5builder, string fileFormatVersion, string companyName, string applicationName, string applicationVersion, string notice)
        {
            long file = FileId(h5builder);
            EnsureGroup(file, ApplicationInfoPath);
            WriteInfo(file, fileFormatVersion, companyName, applicationName, applicationVersion, notice);
        }

        internal static ulong GetFileVersionStringLength(IntPtr h5file) => Length(ReadAttribute(FileId(h5file), "/", FormatVersionName));

        internal static unsafe void GetFileVersionString(IntPtr h5file, char* fileVersion) => CopyOut(ReadAttribute(FileId(h5file), "/", FormatVersionName), fileVersion);

        internal static ulong ReadApplicationVersionLength(IntPtr h5file) => Length(ReadAttribute(FileId(h5file), ApplicationInfoPath, "ApplicationVersion"));

        internal static unsafe void ReadApplicationVersion(IntPtr h5file, char* fileVersion) => CopyOut(ReadAttribute(FileId(h5file), ApplicationInfoPath, "ApplicationVersion"), fileVersion);

        internal static ulong ReadOriginalApplicationVersionLength(IntPtr h5file) => Length(ReadAttribute(FileId(h5file), ApplicationInfoPath, "OriginalApplicationVersion"));

        internal static unsafe void ReadOriginalApplicationVersion(IntPtr h5file, char* fileVersion) => CopyOut(ReadAttribute(FileId(h5file), ApplicationInfoPath, "OriginalApplicationVersion"), fileVersion);

        private static ulong Length(byte[] bytes) => (ulong)(bytes?.Length ?? 0);

        #endregion

        #region Domain builder

        internal static IntPtr GetDomainBuilder() => Builders.Add(new DomainBuilder());

        internal static void DeleteBuilder(IntPtr builder) => Builders.Remove(builder);

        private static ConfigDescription BuilderConfig(IntPtr builder, long configId)
        {
            var domainBuilder = Builders.Get(builder) ?? throw new ArgumentException("Invalid domain builder handle");
            return domainBuilder.Config(configId);
        }

        internal static void SetConfigCount(IntPtr builder, long configCount)
        {
            var domainBuilder = Builders.Get(builder) ?? throw new ArgumentException("Invalid domain builder handle");
            while (domainBuilder.Configs.Count > configCount)
                domainBuilder.Configs.RemoveAt(domainBuilder.Configs.Count - 1);
            if (configCount > 0)
                domainBuilder.Config(configCount - 1);
        }

        internal static void SetBeamCount(IntPtr builder, long configId, long beamCount) => BuilderConfig(builder, configId).BeamCount = beamCount;

        internal static void SetAscanPointCount(IntPtr builder, long configId, long ascanPointCount) => BuilderConfig(builder, configId).AscanPointCount = ascanPointCount;

        internal static void SetUtDataGrid(IntPtr builder, long configId, long scanCellCount, long indexCellCount)
        {
            var config = BuilderConfig(builder, configId);
            config.ScanCellCount = scanCellCount;
            config.IndexCellCount = indexCellCount;
        }

        internal static void SetMaximumGateCount(IntPtr builder, long configId, long maximumGateCount) => BuilderConfig(builder, configId).MaximumGateCount = maximumGateCount;

        internal static void SetUtData(IntPtr builder, long configId, bool hasAscanData, long ascanAmplitudeDataSize, bool hasCscanData, long cscanAmplitudeDataSize, long cscanPositionDataSize, long ascanAmplitudeSampleMin, long ascanAmplitudeSampleMax, bool isRaster)
        {
            var config = BuilderConfig(builder, configId);
            config.HasAscanData = hasAscanData;
            config.HasCscanData = hasCscanData;
            config.AscanSampleMin = ascanAmplitudeSampleMin;
            config.AscanSampleMax = ascanAmplitudeSampleMax;
            config.IsRaster = isRaster;
        }

        internal static void SetAllocationTime(IntPtr builder, long configId, AllocationTime allocationTime) => BuilderConfig(builder, configId).AllocationTime = allocationTime;

        internal static unsafe void SetChunkSize(IntPtr builder, long configId, long dimCount, long* chunkSize)
        {
            var chunk = new long[dimCount];
            for (int i = 0; i < dimCount; i++)
                chunk[i] = chunkSize[i];
            BuilderConfig(builder, configId).ChunkSize = chunk;
        }

        internal static void SetTfmFmcData(IntPtr builder, long configId, bool hasTfmData, bool hasFmcData, long columnCount, long rowCount)
        {
            var config = BuilderConfig(builder, configId);
            config.HasTfmData = hasTfmData;
            config.HasFmcData = hasFmcData;
            config.ColumnCount = columnCount;
            config.RowCount = rowCount;
        }

        internal static ulong GetConfigDataCount(IntPtr h5file)
        {
            var text = ReadAttributeText(FileId(h5file), DomainPath, "ConfigCount");
            return text == null ? 0 : ulong.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static unsafe void GetUtDataGrid(IntPtr h5File, long configId, long* scanCellCount, long* indexCellCount, long* utCellCount)
        {
            long file = FileId(h5File);
            long Read(string name) => ReadAttributeLong(file, ConfigPath(configId), name);
            *scanCellCount = Read("ScanCellCount");
            *indexCellCount = Read("IndexCellCount");
            *utCellCount = Read("PointCount");
        }

        internal static ulong GetChunkCacheSize(IntPtr h5File, long configId)
        {
            long file = FileId(h5File);
            long dataset = OpenDataset(file, $"{ConfigPath(configId)}/{AmplitudeName}");
            if (dataset < 0)
                dataset = OpenDataset(file, $"{ConfigPath(configId)}/{TfmAmplitudeName}");
            if (dataset < 0)
                return 0;
            long dapl = H5Dget_access_plist(dataset);
            H5Pget_chunk_cache(dapl, out _, out UIntPtr bytes, out _);
            H5Pclose(dapl);
            H5Dclose(dataset);
            return (ulong)bytes;
        }

        #endregion

        #region Domain data

        /// <summary>
        /// Moves scanCellCount x indexCount cells of a config dataset, each cell holding every
        /// point of the dataset's third axis when it has one.
        /// </summary>
        private static unsafe bool DomainTransfer(IntPtr h5file, long configId, string name, long memType, long scanCell, long indexCell, long indexCount, long scanCellCount, void* buffer, bool write)
        {
            long dataset = OpenDataset(FileId(h5file), $"{ConfigPath(configId)}/{name}");
            if (dataset < 0)
                return false;
            try
            {
                long[] dims = GetDims(dataset);
                var offset = dims.Length == 3 ? new[] { scanCell, indexCell, 0L } : new[] { scanCell, indexCell };
                var count = dims.Length == 3 ? new[] { scanCellCount, indexCount, dims[2] } : new[] { scanCellCount, indexCount };
                return Transfer(dataset, dims, memType, offset, count, buffer, write);
            }
            finally
            {
                H5Dclose(dataset);
            }
        }

        /// <summary>
        /// Writes cell i of the buffer at scan cell scanOffsets[i], index cell indexOffset + i;
        /// cells whose scan cell falls outside the grid are skipped.
        /// </summary>
        private static unsafe bool DomainWriteWithScanOffsets(IntPtr h5file, long configId, string name, long memType, int elementSize, long* scanOffsets, long indexOffset, long count, byte* buffer)
            => WriteWithScanOffsets(FileId(h5file), $"{ConfigPath(configId)}/{name}", memType, elementSize, scanOffsets, indexOffset, count, buffer);

        /// <summary>
        /// Writes cell i of the buffer, elementSize bytes for each element of the dataset's third
        /// axis, at scan cell scanOffsets[i], index cell indexOffset + i, skipping scan cells outside
        /// the grid; memType 0 writes in the dataset's own type.
        /// </summary>
        private static unsafe bool WriteWithScanOffsets(long file, string datasetPath, long memType, long elementSize, long* scanOffsets, long indexOffset, long count, byte* buffer)
        {
            long dataset = OpenDataset(file, datasetPath);
            if (dataset < 0)
                return false;
            long type = memType == 0 ? H5Dget_type(dataset) : memType;
            try
            {
                long[] dims = GetDims(dataset);
                long cellElements = dims.Length == 3 ? dims[2] : 1;
                for (long i = 0; i < count; i++)
                {
                    long scan = scanOffsets[i];
                    if (scan < 0 || scan >= dims[0])
                        continue;
                    var offset = dims.Length == 3 ? new[] { scan, indexOffset + i, 0L } : new[] { scan, indexOffset + i };
                    var cells = dims.Length == 3 ? new[] { 1L, 1L, cellElements } : new[] { 1L, 1L };
                    if (!Transfer(dataset, dims, type, offset, cells, buffer + i * cellElements * elementSize, true))
                        return false;
                }
                return true;
            }
            finally
            {
                if (memType == 0)
                    H5Tclose(type);
                H5Dclose(dataset);
            }
        }

        internal static unsafe bool ReadAScans(IntPtr h5file, long configId, long scanCell, long indexCell, long contextCount, short* ascanData, long scanCellCount)
            => DomainTransfer(h5file, configId, AmplitudeName, NativeShort, scanCell, indexCell, contextCount, scanCellCount, ascanData, false);

        internal static unsafe bool WriteAScanAt(IntPtr h5file, long configId, long scanCell, long indexCell, long contextCount, short* ascanData)
            => DomainTransfer(h5file, configId, AmplitudeName, NativeShort, scanCell, indexCell, contextCount, 1, ascanData, true);

        internal static unsafe bool WriteAScanAtWithScanOffsets(IntPtr h5File, long configId_, long* scanOffsets_, long indexOffset_, long contextCount_, short* ascanData_)
            => DomainWriteWithScanOffsets(h5File, configId_, AmplitudeName, NativeShort, sizeof(short), scanOffsets_, indexOffset_, contextCount_, (byte*)ascanData_);

        internal static unsafe bool ReadAScanStatus(IntPtr h5file, long configId, long scanCell, long indexCell, byte* ascanStatus, long ascanStatusCount, long scanCellCount)
            => DomainTransfer(h5file, configId, StatusName, NativeUChar, scanCell, indexCell, ascanStatusCount, scanCellCount, ascanStatus, false);

        internal static unsafe bool WriteAScanStatusAt(IntPtr h5file, long configId, long scanCell, long indexCell, byte* ascanStatus, long ascanStatusCount)
            => DomainTransfer(h5file, configId, StatusName, NativeUChar, scanCell, indexCell, ascanStatusCount, 1, ascanStatus, true);

        internal static unsafe bool WriteAScanStatusAtWithScanOffsets(IntPtr h5File, long configId_, long* scanOffsets_, long indexOffset_, byte* status_, long statusCount_)
            => DomainWriteWithScanOffsets(h5File, configId_, StatusName, NativeUChar, sizeof(byte), scanOffsets_, indexOffset_, statusCount_, status_);

        internal static unsafe bool ReadTfmAmplitudes(IntPtr h5file, long configId, long scanCell, long indexCell, long columnCount, float* tfmData, long scanCellCount)
            => DomainTransfer(h5file, configId, TfmAmplitudeName, NativeFloat, scanCell, indexCell, columnCount, scanCellCount, tfmData, false);

        internal static unsafe bool WriteTfmAmplitudeAt(IntPtr h5file, long configId, long scanCell, long indexCell, long columnCount, float* tfmAmplitudeData)
            => DomainTransfer(h5file, configId, TfmAmplitudeName, NativeFloat, scanCell, indexCell, columnCount, 1, tfmAmplitudeData, true);

        internal static unsafe bool ReadTfmStatus(IntPtr h5file, long configId, long scanOffset, long indexOffset, byte* tfmStatus, long tfmStatusCount, long scanCellCount)
            => DomainTransfer(h5file, configId, TfmStatusName, NativeUChar, scanOffset, indexOffset, tfmStatusCount, scanCellCount, tfmStatus, false);

        internal static unsafe bool WriteTfmStatusAt(IntPtr h5file, long configId, long scanCell, long indexCell, byte* status, long statusCount)
            => DomainTransfer(h5file, configId, TfmStatusName, NativeUChar, scanCell, indexCell, statusCount, 1, status, true);

        internal static unsafe bool ReadFiringSources(IntPtr h5file, long configId_, long scanOffset, long indexOffset, long contextCount, short* firingPositions, long scanCellCount)
            => DomainTransfer(h5file, configId_, FiringSourceName, NativeShort, scanOffset, indexOffset, contextCount, scanCellCount, firingPositions, false);

        internal static unsafe bool WriteFiringSourcesAt(IntPtr h5file, long configId_, long scanOffset, long indexOffset, long contextCount, short* firingPositions)
            => DomainTransfer(h5file, configId_, FiringSourceName, NativeShort, scanOffset, indexOffset, contextCount, 1, firingPositions, true);

        #endregion

        #region Setup, law file and overlay

        internal static bool WriteDomainSetup(IntPtr h5file, string domainSetup)
        {
            WriteString(FileId(h5file), DomainSetupPath, Encoding.UTF8.GetBytes(domainSetup ?? ""));
            return true;
        }

        internal static ulong GetDomainSetupSize(IntPtr h5file) => Length(ReadString(FileId(h5file), DomainSetupPath));

        internal static unsafe void GetDomainSetup(IntPtr h5file, char* domainSetup) => CopyOut(ReadString(FileId(h5file), DomainSetupPath), domainSetup);

        internal static bool WriteLawFile(IntPtr h5file, long configId, string lawFile)
        {
            WriteString(FileId(h5file), $"{ConfigPath(configId)}/{LawFileName}", Encoding.UTF8.GetBytes(lawFile ?? ""));
            return true;
        }

        internal static ulong GetLawFileSize(IntPtr h5file, long configId) => Length(ReadString(FileId(h5file), $"{ConfigPath(configId)}/{LawFileName}"));

        internal static unsafe void ReadLawFile(IntPtr h5file, long configId, char* lawFile) => CopyOut(ReadString(FileId(h5file), $"{ConfigPath(configId)}/{LawFileName}"), lawFile);

        internal static bool WriteCustomOverlay(IntPtr h5file, string customOverlay)
        {
            WriteString(FileId(h5file), CustomOverlayPath, Encoding.UTF8.GetBytes(customOverlay ?? ""));
            return true;
        }

        internal static ulong GetCustomOverlaySize(IntPtr h5file) => Length(ReadString(FileId(h5file), CustomOverlayPath));

        internal static unsafe void ReadCustomOverlay(IntPtr h5file, char* overlayCustom) => CopyOut(ReadString(FileId(h5file), CustomOverlayPath), overlayCustom);

        #endregion

        #region Application datasets, strings and attributes

        internal static unsafe void CreateApplicationDataset(IntPtr h5File, string datasetPath, string dataTypeName, long dataTypeSize, long dimensionCount, long* dimensions, long* chunkSize = null, byte compressionLevel = 0, AllocationTime allocationTime = AllocationTime.Default)
            => CreateOpaqueDataset(FileId(h5File), datasetPath, dataTypeSize, dataTypeName, dimensionCount, dimensions, chunkSize, compressionLevel, (int)allocationTime);

        private static unsafe bool ApplicationTransfer(IntPtr h5File, string datasetPath, long* dataOffset, long* counts, void* data, bool write)
            => DatasetTransfer(FileId(h5File), datasetPath, dataOffset, counts, data, write);

        internal static unsafe bool WriteApplicationDataset(IntPtr h5File, string datasetPath, long* dataOffset, long* countSizes, void* data)
            => ApplicationTransfer(h5File, datasetPath, dataOffset, countSizes, data, true);

        internal static unsafe bool ReadApplicationDataset(IntPtr h5File, string datasetPath, long* dataOffset, long* dimSizes, void* data)
            => ApplicationTransfer(h5File, datasetPath, dataOffset, dimSizes, data, false);

        internal static ulong GetApplicationDatasetDataSize(IntPtr h5File, string datasetPathName_)
        {
            long dataset = OpenDataset(FileId(h5File), datasetPathName_);
            if (dataset < 0)
                return 0;
            long type = H5Dget_type(dataset);
            ulong size = (ulong)H5Tget_size(type);
            foreach (var dim in GetDims(dataset))
                size *= (ulong)dim;
            H5Tclose(type);
            H5Dclose(dataset);
            return size;
        }

        internal static unsafe bool GetApplicationDatasetDimensionSizes(IntPtr h5File, string datasetPath, long* dimSizes, long maxDimSizeCount)
        {
            long dataset = OpenDataset(FileId(h5File), datasetPath);
            if (dataset < 0)
                return false;
            long[] dims = GetDims(dataset);
            H5Dclose(dataset);
            for (int i = 0; i < maxDimSizeCount; i++)
                dimSizes[i] = i < dims.Length ? dims[i] : 0;
            return true;
        }

        /// <summary>
        /// Writes index cell indexOffset_ + i at scan cell scanOffsets_[i]; one cell holds
        /// singleScanSize bytes for each element of the dataset's third axis.
        /// </summary>
        internal static unsafe bool WriteApplicationScanAtWithScanOffsets(IntPtr h5File, string datasetPath, long* scanOffsets_, long indexOffset_, long contextCount_, void* scanData_, long singleScanSize)
            => WriteWithScanOffsets(FileId(h5File), datasetPath, 0, singleScanSize, scanOffsets_, indexOffset_, contextCount_, (byte*)scanData_);

        internal static bool ApplicationDatasetExists(IntPtr h5file, string datasetPath) => LibHdf5.Exists(FileId(h5file), datasetPath);

        internal static bool WriteApplicationString(IntPtr h5file, string datasetPathName, string applicationString, bool overwritten)
        {
            long file = FileId(h5file);
            if (!overwritten && LibHdf5.Exists(file, datasetPathName))
                return false;
            WriteString(file, datasetPathName, Encoding.UTF8.GetBytes(applicationString ?? ""));
            return true;
        }

        internal static ulong GetApplicationStringLength(IntPtr h5file, string datasetPathName) => Length(ReadString(FileId(h5file), datasetPathName));

        internal static unsafe void ReadApplicationString(IntPtr h5file, string datasetPathName, char* applicationString) => CopyOut(ReadString(FileId(h5file), datasetPathName), applicationString);

        internal static bool WriteApplicationAttribute(IntPtr h5file, string datasetPathName, string attributeName, string attributeValue)
            => WriteAttribute(FileId(h5file), datasetPathName, attributeName, Encoding.UTF8.GetBytes(attributeValue ?? ""));

        internal static ulong GetApplicationAttributeLength(IntPtr h5file, string datasetPathName, string attributeName) => Length(ReadAttribute(FileId(h5file), datasetPathName, attributeName));

        internal static unsafe void ReadApplicationAttribute(IntPtr h5file, string datasetPathName_, string attributeName, char* attributeValue) => CopyOut(ReadAttribute(FileId(h5file), datasetPathName_, attributeName), attributeValue);

        #endregion
    }
}
