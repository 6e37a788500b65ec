// Stand-in for the maker's native Hdf5Ultrasound.dll: replaces the P/Invoke class of the same name
// (025_Minoza/src/DataAbstraction/RawCycleFile/Hdf5/Hdf5Ultrasound.cs) with the members OvdFile calls.
// The .ovd file is a real HDF5 file written through Debian's libhdf5 (stubs/UnifiedFileAccess/LibHdf5.cs):
//   /Domain/Config<n>   grid attributes; Amplitude (int16 scan x index x point),
//                       AscanMetadata (RawAScan, scan x index), Cscan (RawCScan, scan x index x gate)
//   /<applicative path> applicative datasets (opaque elements)
using System;
using System.Globalization;
using System.IO;
using Minoza.DataComponent.RawData;
using static Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5.LibHdf5;

namespace Minoza.DataAbstraction.RawCycleFile.Hdf5
{
    internal static class Hdf5Ultrasound
    {
        private const string DomainPath = "Domain";
        private const string AmplitudeName = "Amplitude";
        private const string MetadataName = "AscanMetadata";
        private const string CscanName = "Cscan";

        private sealed class ConfigDescription
        {
            public long ScanCellCount;
            public long IndexCellCount;
            public bool IsScanMajorOrder;
            public long BeamCount;
            public long AscanPointCount;
            public long MaximumGateCount;
            public bool HasAscanData;
            public bool HasCscanData;
        }

        private sealed class DataDescriptorBuilder : ConfigBuilder<ConfigDescription>
        {
        }

        private static readonly HandleTable<DataDescriptorBuilder> Builders = new HandleTable<DataDescriptorBuilder>();
        private static readonly FileTable Files = new FileTable("Invalid Hdf5Ultrasound file handle");

        private static long FileId(IntPtr h5file) => Files.FileId(h5file);

        private static string ConfigPath(long configId) => $"{DomainPath}/Config{configId}";

        #region Files

        internal static IntPtr Open(string filename, bool isReadOnly)
        {
            if (!File.Exists(filename) || H5Fis_hdf5(filename) <= 0)
                return IntPtr.Zero;
            long file = H5Fopen(filename, isReadOnly ? H5F_ACC_RDONLY : H5F_ACC_RDWR, H5P_DEFAULT);
            if (file < 0)
                return IntPtr.Zero;
            if (!Exists(file, DomainPath))
            {
                H5Fclose(file);
                return IntPtr.Zero;
            }
            return Files.Add(file);
        }

        internal static IntPtr CreateAndInitialize(string filename, bool isOverwritten, IntPtr h5builder)
        {
            var builder = Builders.Get(h5builder) ?? throw new ArgumentException("Invalid data descriptor builder handle");
            long file = H5Fcreate(filename, isOverwritten ? H5F_ACC_TRUNC : H5F_ACC_EXCL, H5P_DEFAULT, H5P_DEFAULT);
            if (file < 0)
                return IntPtr.Zero;
            EnsureGroup(file, DomainPath);
            WriteAttributeText(file, DomainPath, "ConfigCount", builder.Configs.Count.ToString(CultureInfo.InvariantCulture));
            for (int configId = 0; configId < builder.Configs.Count; configId++)
                CreateConfig(file, configId, builder.Configs[configId]);
            return Files.Add(file);
        }

        private static void CreateConfig(long file, long configId, ConfigDescription config)
        {
            string path = ConfigPath(configId);
            EnsureGroup(file, path);
            void Attribute(string name, object value) => WriteAttributeValue(file, path, name, value);
            Attribute("ScanCellCount", config.ScanCellCount);
            Attribute("IndexCellCount", config.IndexCellCount);
            Attribute("IsScanMajorOrder", config.IsScanMajorOrder);
            Attribute("BeamCount", config.BeamCount);
            Attribute("AscanPointCount", config.AscanPointCount);
            Attribute("MaximumGateCount", config.MaximumGateCount);

            long scans = config.ScanCellCount;
            long cells = config.IndexCellCount;
            long gates = Math.Max(config.MaximumGateCount, 1);
            // One chunk holds one scan cell of a dataset.
            const int incremental = 3;
            if (config.HasAscanData)
            {
                H5Dclose(CreateDataset(file, $"{path}/{AmplitudeName}", NativeShort, new[] { scans, cells, config.AscanPointCount }, new[] { 1L, cells, config.AscanPointCount }, 0, incremental));
                long metadataType = OpaqueType(RawAScanSize, nameof(RawAScan));
                H5Dclose(CreateDataset(file, $"{path}/{MetadataName}", metadataType, new[] { scans, cells }, new[] { 1L, cells }, 0, incremental));
                H5Tclose(metadataType);
            }
            if (config.HasCscanData)
            {
                long cscanType = OpaqueType(RawCScanSize, nameof(RawCScan));
                H5Dclose(CreateDataset(file, $"{path}/{CscanName}", cscanType, new[] { scans, cells, gates }, new[] { 1L, cells, gates }, 0, incremental));
                H5Tclose(cscanType);
            }
        }

        private static unsafe int RawAScanSize => sizeof(RawAScan);

        private static unsafe int RawCScanSize => sizeof(RawCScan);

        internal static void Save(IntPtr h5file) => H5Fflush(FileId(h5file), H5F_SCOPE_GLOBAL);

        internal static void Close(IntPtr h5file) => Files.Close(h5file);

        #endregion

        #region Data descriptor builder

        internal static IntPtr GetDataDescriptorBuilder() => Builders.Add(new DataDescriptorBuilder());

        internal static void DeleteBuilder(IntPtr builder) => Builders.Remove(builder);

        private static ConfigDescription BuilderConfig(IntPtr builder, long configId)
        {
            var descriptorBuilder = Builders.Get(builder) ?? throw new ArgumentException("Invalid data descriptor builder handle");
            return descriptorBuilder.Config(configId);
        }

        internal static void SetConfigCount(IntPtr builder, long configCount)
        {
            if (configCount > 0)
                BuilderConfig(builder, configCount - 1);
        }

        internal static void SetBeamCount(IntPtr builder, long configId, long beamCount) => BuilderConfig(builder, configId).BeamCount = beamCount;

        internal static void SetAscanPointCount(IntPtr builder, long configId, long ascanPointCount) => BuilderConfig(builder, configId).AscanPointCount = ascanPointCount;

        internal static void SetUtDataGrid(IntPtr builder, long configId, long scanCellCount, long indexCellCount, bool isScanMajorOrder)
        {
            var config = BuilderConfig(builder, configId);
            config.ScanCellCount = scanCellCount;
            config.IndexCellCount = indexCellCount;
            config.IsScanMajorOrder = isScanMajorOrder;
        }

        internal static void SetMaximumGateCount(IntPtr builder, long configId, long maximumGateCount) => BuilderConfig(builder, configId).MaximumGateCount = maximumGateCount;

        internal static void SetUtData(IntPtr builder, long configId, bool hasAscanData, long ascanAmplitudeDataSize, bool hasCscanData, long cscanAmplitudeDataSize, long cscanPositionDataSize)
        {
            var config = BuilderConfig(builder, configId);
            config.HasAscanData = hasAscanData;
            config.HasCscanData = hasCscanData;
        }

        #endregion

        #region Ultrasound data

        private static long ConfigValue(long file, long configId, string name) => ReadAttributeLong(file, ConfigPath(configId), name);

        /// <summary>
        /// Moves count elements from the first element of cell (scanCell, indexCell) on: whole
        /// index cells of one scan cell, each with every element of the dataset's third axis.
        /// </summary>
        private static unsafe bool CellTransfer(IntPtr h5file, long configId, string name, long memType, long scanCell, long indexCell, long count, void* buffer, bool write)
        {
            long dataset = OpenDataset(FileId(h5file), $"{ConfigPath(configId)}/{name}");
            if (dataset < 0)
                return false;
            long type = memType == 0 ? H5Dget_type(dataset) : memType;
            try
            {
                long[] dims = GetDims(dataset);
                long cellElements = dims.Length == 3 ? dims[2] : 1;
                if (cellElements == 0 || count % cellElements != 0)
                    return false;
                long cells = count / cellElements;
                var offset = dims.Length == 3 ? new[] { scanCell, indexCell, 0L } : new[] { scanCell, indexCell };
                var size = dims.Length == 3 ? new[] { 1L, cells, cellElements } : new[] { 1L, cells };
                return Transfer(dataset, dims, type, offset, size, buffer, write);
            }
            finally
            {
                if (memType == 0)
                    H5Tclose(type);
                H5Dclose(dataset);
            }
        }

        internal static unsafe bool ReadAScanAt(IntPtr h5file, long scanCell, long indexCell, short* ascanData, int ascanDataCount)
            => CellTransfer(h5file, 0, AmplitudeName, NativeShort, scanCell, indexCell, ascanDataCount, ascanData, false);

        internal static unsafe bool ReadAScanMetadataAt(IntPtr h5file, long scanCell, long indexCell, RawAScan* ascanData, int ascanMetadataCount)
            => CellTransfer(h5file, 0, MetadataName, 0, scanCell, indexCell, ascanMetadataCount, ascanData, false);

        internal static unsafe bool ReadCScanAt(IntPtr h5file, long scanCell, long indexCell, RawCScan* ascanData, int cscanDataCount)
            => CellTransfer(h5file, 0, CscanName, 0, scanCell, indexCell, cscanDataCount, ascanData, false);

        /// <summary>
        /// Writes the config's beam count of A-scans from the index cell on, as many as the grid
        /// still holds.
        /// </summary>
        internal static unsafe void WriteAScanAt(IntPtr h5file, long configId, long scanCell, long indexCell, short* ascanData)
        {
            long file = FileId(h5file);
            long beams = ConfigValue(file, configId, "BeamCount");
            long points = ConfigValue(file, configId, "AscanPointCount");
            long cells = Math.Min(beams, ConfigValue(file, configId, "IndexCellCount") - indexCell);
            if (cells > 0)
                CellTransfer(h5file, configId, AmplitudeName, NativeShort, scanCell, indexCell, cells * points, ascanData, true);
        }

        internal static unsafe void WriteAScanMetadataAt(IntPtr h5file, long scanCell, long indexCell, RawAScan* ascanData, int ascanMetadataCount)
            => CellTransfer(h5file, 0, MetadataName, 0, scanCell, indexCell, ascanMetadataCount, ascanData, true);

        internal static unsafe void WriteCScanAt(IntPtr h5file, long scanCell, long indexCell, RawCScan* ascanData, int cscanDataCount)
            => CellTransfer(h5file, 0, CscanName, 0, scanCell, indexCell, cscanDataCount, ascanData, true);

        #endregion

        #region Applicative datasets

        internal static unsafe void CreateApplicativeDataset(IntPtr h5File, string datasetPath, long dataTypeSize, string dataTypeName, long dimensionCount, long* dimensions, long* chunkSize)
            => CreateOpaqueDataset(FileId(h5File), datasetPath, dataTypeSize, dataTypeName, dimensionCount, dimensions, chunkSize, 0, 0);

        /// <summary>
        /// Moves the elements of the dataset from the offset to its end.
        /// </summary>
        private static unsafe bool ApplicativeTransfer(IntPtr h5File, string datasetPath, long* dataOffset, void* data, bool write)
            => DatasetTransfer(FileId(h5File), datasetPath, dataOffset, null, data, write);

        internal static unsafe bool WriteApplicative(IntPtr h5File, string datasetPath, long* dataOffset, void* data)
            => ApplicativeTransfer(h5File, datasetPath, dataOffset, data, true);

        internal static unsafe bool ReadApplicative(IntPtr h5File, string datasetPath, long* dataOffset, void* data)
            => ApplicativeTransfer(h5File, datasetPath, dataOffset, data, false);

        /// <summary>
        /// Element count of an applicative dataset; 0 when the file has none at that path.
        /// </summary>
        internal static long GetApplicativeElementCount(IntPtr h5File, string datasetPath)
        {
            long dataset = OpenDataset(FileId(h5File), datasetPath);
            if (dataset < 0)
                return 0;
            long count = 1;
            foreach (var dim in GetDims(dataset))
                count *= dim;
            H5Dclose(dataset);
            return count;
        }

        #endregion
    }
}
