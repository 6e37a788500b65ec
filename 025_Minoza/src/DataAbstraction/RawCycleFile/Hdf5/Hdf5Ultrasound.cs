/*
 * Declares the native entry points of Hdf5Ultrasound.dll, which read and write ultrasound cycle
 * files. Callers work only with opaque IntPtr handles. First, a descriptor builder from
 * GetDataDescriptorBuilder is filled with config, beam, A-scan point, grid, gate and data-size
 * settings. It is then handed to Create or CreateAndInitialize to lay out a file, and later
 * released with DeleteBuilder. The returned file handle serves the per-cell A-scan, A-scan
 * metadata and C-scan calls, the applicative dataset calls, Save and finally Close.
 */
using System;
using System.Runtime.InteropServices;
using Minoza.DataComponent.RawData;

namespace Minoza.DataAbstraction.RawCycleFile.Hdf5
{
    /// <summary>
    /// This class is a P/Invoke wrapper for the Hdf5 Ultrasound library.
    /// </summary>
    internal static class Hdf5Ultrasound
    {
        /// <summary>
        /// The loader resolves this library name on the first call to any entry point below, not
        /// when the class is loaded.
        /// </summary>
        private const string DllFilename = "Hdf5Ultrasound.dll";

		#region HDF5 library wrapper

        /// <summary>
        /// Strings are marshalled as ANSI without best-fit mapping, so a path containing a
        /// character with no ANSI equivalent throws instead of being silently altered. A zero
        /// handle means the file could not be opened.
        /// </summary>
        [DllImport(Hdf5Ultrasound.DllFilename,
            CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern IntPtr Open(string filename, Boolean isReadOnly);

        /// <summary>
        /// Takes a builder that has already been configured and lays the file out from it. OvdFile
        /// relies on this single call rather than Create followed by Initialize.
        /// </summary>
        [DllImport(Hdf5Ultrasound.DllFilename,
            CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern IntPtr CreateAndInitialize(string filename, Boolean isOverwritten, IntPtr h5builder);

        [DllImport(Hdf5Ultrasound.DllFilename,
            CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern IntPtr Create(string filename, Boolean isOverWritten, IntPtr h5Builder);

        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void Initialize(IntPtr h5File, IntPtr h5builder);

        [DllImport(Hdf5Ultrasound.DllFilename,
            CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern string ReadSetup(IntPtr h5File);


        [DllImport(Hdf5Ultrasound.DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern void WriteSetup(IntPtr h5File,string jsonSetup);

        /// <summary>
        /// The pointer arguments must stay pinned for the duration of each call; OvdFile does this
        /// with fixed blocks. A false result is treated by OvdFile as a cell holding no data.
        /// </summary>
        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static unsafe extern bool ReadAScanAt(IntPtr h5file, Int64 scanCell, Int64 indexCell, short *ascanData, int ascanDataCount);
	
        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static unsafe extern bool ReadAScanMetadataAt(IntPtr h5file, Int64 scanCell, Int64 indexCell, RawAScan* ascanData, int ascanMetadataCount);
        
        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static unsafe extern bool ReadCScanAt(IntPtr h5file, Int64 scanCell, Int64 indexCell, RawCScan* ascanData, int cscanDataCount);

        /// <summary>
        /// Unlike the read calls and the other writes, this call takes a configuration id and no
        /// element count.
        /// </summary>
        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static unsafe extern void WriteAScanAt(IntPtr h5file, Int64 configId, Int64 scanCell, Int64 indexCell, short *ascanData);

        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static unsafe extern void WriteAScanMetadataAt(IntPtr h5file, Int64 scanCell, Int64 indexCell, RawAScan* ascanData, int ascanMetadataCount);

        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static unsafe extern void WriteCScanAt(IntPtr h5file, Int64 scanCell, Int64 indexCell, RawCScan* ascanData, int cscanDataCount);

        /// <summary>
        /// dimensions points to dimensionCount extents. OvdFile passes null for chunkSize and
        /// always a one-dimensional extent.
        /// </summary>
        [DllImport(Hdf5Ultrasound.DllFilename,
            CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal unsafe static extern void CreateApplicativeDataset(IntPtr h5File, string datasetPath,
                Int64 dataTypeSize, String dataTypeName, Int64 dimensionCount, Int64* dimensions, Int64* chunkSize);

        /// <summary>
        /// dataOffset gives the starting element in the dataset, and data is an untyped pointer to
        /// the elements to write.
        /// </summary>
        [DllImport(Hdf5Ultrasound.DllFilename,
            CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal unsafe static extern bool WriteApplicative(IntPtr h5File, String datasetPath, Int64* dataOffset, void* data);
       
        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void Save(IntPtr h5file);
        
        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void Close(IntPtr h5file);

		#endregion

        #region HDF5 data format

        /// <summary>
        /// Each builder returned here must eventually go to DeleteBuilder. OvdFile does this when
        /// it closes the file.
        /// </summary>
        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern IntPtr GetDataDescriptorBuilder();

        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void SetConfigCount(IntPtr builder, Int64 configCount);
       
        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void SetBeamCount(IntPtr builder, Int64 configId, Int64 beamCount);

        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void SetAscanPointCount(IntPtr builder, Int64 configId, Int64 ascanPointCount);

        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void SetAscanPointCountPerBeam(IntPtr builder, Int64 configId, Int64 beamId, Int64 ascanPointCount);

        /// <summary>
        /// Sets the scan-by-index cell grid of one configuration. OvdFile always passes true for
        /// isScanMajorOrder.
        /// </summary>
        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void SetUtDataGrid(IntPtr builder, Int64 configId, Int64 scanCellCount, Int64 indexCellCount,
			Boolean isScanMajorOrder);

        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void SetMaximumGateCount(IntPtr builder, Int64 configId, Int64 maximumGateCount);
		
		/// <summary>
		/// The size arguments are in bytes per value, for example sizeof(short) for A-scan
		/// amplitudes in OvdFile.
		/// </summary>
		[DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void SetUtData(IntPtr builder, Int64 configId,
            Boolean hasAscanData, Int64 ascanAmplitudeDataSize,
            Boolean hasCscanData, Int64 cscanAmplitudeDataSize, Int64 cscanPositionDataSize);
  		
        [DllImport(Hdf5Ultrasound.DllFilename)]
        internal static extern void DeleteBuilder(IntPtr builder);

        #endregion
    }
}
