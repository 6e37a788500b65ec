using System;
using System.Runtime.InteropServices;

namespace Minoza.DataAbstraction.RawCycleFile.FileAccess
{
	// ========================================================================
	internal static class UnifiedFileAccess
	{
		/// <summary>
		/// Every DllImport in the class names the library through this constant, so changing it
		/// retargets all entry points at once. The runtime only looks the library up on the first
		/// call into it. If the library cannot be found, that call throws DllNotFoundException. If
		/// the library lacks a declared function, the call throws EntryPointNotFoundException. Each
		/// declaration's name and parameter order must match the exported function exactly, because
		/// nothing checks the signature, so a mismatch only shows up at run time.
		/// </summary>
		private const string DllFilename = "UnifiedFileAccess.dll";

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern IntPtr Open(string filename, bool isReadOnly);


		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern IntPtr CreateFromDataDescriptors(string filename, 
		                                                        IntPtr h5builder, 
		                                                        bool isOverwritten, 
		                                                        string companyName, 
		                                                        string applicationName,
		                                                        string applicationVersion,
		                                                        bool useChunks);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool ReadAScanAt(IntPtr h5file, 
		                                               long configId, 
		                                               long scanCell, 
		                                               long indexCell, 
		                                               long contextCount, 
		                                               short* ascanData, 
		                                               int ascanDataCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool ReadFiringPositionsAt(IntPtr h5file,
		                                                         long configId_, 
		                                                         long scanOffset,
		                                                         long indexOffset,
		                                                         long contextCount,
		                                                         short* firingPositions);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool WriteFiringPositionsAt(IntPtr h5file,
		                                                          long configId_, 
		                                                          long scanOffset,
		                                                          long indexOffset,
		                                                          long contextCount,
		                                                          short* firingPositions);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool ReadAScans(IntPtr h5file, 
		                                              long configId, 
		                                              long scanCell, 
		                                              long indexCell, 
		                                              long contextCount, 
		                                              short* ascanData, 
		                                              int ascanDataCount,
		                                              long scanCellCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool ReadAScanMetadataAt(IntPtr h5file, 
		                                                       long configId, 
		                                                       long scanCell, 
		                                                       long indexCell,
		                                                       byte* ascanStatus,
		                                                       long ascanMetadataCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool ReadTfmAmplitudeAt(IntPtr h5file,
		                                                      long configId, 
		                                                      long scanOffset,
		                                                      long indexOffset,
		                                                      long contextCount,
		                                                      float* tfmData,
		                                                      long tfmDataCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool ReadTfmAmplitudes(IntPtr h5file, 
		                                                     long configId, 
		                                                     long scanCell, 
		                                                     long indexCell,
		                                                     long columnCount,
		                                                     float* tfmData,
		                                                     long tfmDataCount,
		                                                     long scanCellCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool ReadTfmStatusAt(IntPtr h5file,
		                                                   long configId, 
		                                                   long scanOffset,
		                                                   long indexOffset,
		                                                   byte* tfmStatus,
		                                                   long tfmStatusCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool WriteAScanAt(IntPtr h5file, 
		                                                long configId, 
		                                                long scanCell, 
		                                                long indexCell, 
		                                                long contextCount, 
		                                                short* ascanData);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool WriteAScanMetadataAt(IntPtr h5file, 
		                                                        long configId, 
		                                                        long scanCell, 
		                                                        long indexCell,
		                                                        byte* ascanStatus,
		                                                        long ascanMetadataCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool WriteTfmAmplitudeAt(IntPtr h5file,
		                                                       long configId, 
		                                                       long scanCell,
		                                                       long indexCell,
		                                                       long columnCount,
		                                                       float* tfmAmplitudeData);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe bool WriteTfmStatusAt(IntPtr h5file,
		                                                    long configId, 
		                                                    long scanCell,
		                                                    long indexCell,
		                                                    byte * status, 
		                                                    long statusCount);
		
		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern unsafe void CreateApplicationDataset(IntPtr h5File, string datasetPath, string dataTypeName, long dataTypeSize, long dimensionCount, long* dimensions, long* chunkSize, byte compressionLevel);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern unsafe bool WriteApplicationDataset(IntPtr h5File, string datasetPath, long* dataOffset, long* countSizes, void* data);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern unsafe bool ReadApplicationDataset(IntPtr h5File, string datasetPath, long* dataOffset, long* dimSizes, void* data);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern ulong GetApplicationDatasetDataSize(IntPtr h5File, string datasetPathName_);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern bool WriteApplicationString(IntPtr h5file, string datasetPathName, string applicationString, bool overwritten);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern ulong GetApplicationStringLength(IntPtr h5file, string datasetPathName);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern unsafe void ReadApplicationString(IntPtr h5file, string datasetPathName, char* applicationString);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern void Flush(IntPtr h5file);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern void Close(ref IntPtr h5file);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern IntPtr GetDomainBuilder();

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern void SetConfigCount(IntPtr builder, long configCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern void SetBeamCount(IntPtr builder, long configId, long beamCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern void SetAscanPointCount(IntPtr builder, long configId, long ascanPointCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern void SetUtDataGrid(IntPtr builder, long configId, long scanCellCount, long indexCellCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern unsafe void GetUtDataGrid(IntPtr h5File, long configId, long* scanCellCount, long* indexCellCount, long* utCellCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern void SetMaximumGateCount(IntPtr builder, long configId, long maximumGateCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern void SetUtData(IntPtr builder, 
		                                      long configId, 
		                                      bool hasAscanData, 
		                                      long ascanAmplitudeDataSize, 
		                                      bool hasCscanData, 
		                                      long cscanAmplitudeDataSize, 
		                                      long cscanPositionDataSize, 
		                                      long ascanAmplitudeSampleMin, 
		                                      long ascanAmplitudeSampleMax);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern void SetTfmFmcData(IntPtr builder, 
		                                          long configId, 
		                                          bool hasTfmData, 
		                                          bool hasFmcData,
		                                          long columnCount,
		                                          long rowCount);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern void DeleteBuilder(IntPtr builder);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern bool IsFormatValid(string path);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern bool IsFileSupported(string path);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern bool ApplicationDatasetExists(IntPtr h5file, string datasetPath);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern bool WriteApplicationAttribute(IntPtr h5file, string datasetPathName, string attributeName, string attributeValue);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern ulong GetApplicationAttributeLength(IntPtr h5file, string datasetPathName, string attributeName);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern unsafe void ReadApplicationAttribute(IntPtr h5file, string datasetPathName_, string attributeName, char* attributeValue);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern ulong GetConfigDataCount(IntPtr h5file);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern ulong GetBeamCount(IntPtr h5file, long configId);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern ulong GetColumnCount(IntPtr h5file, long configId);

		// --------------------------------------------------------------------
		[DllImport(DllFilename)]
		internal static extern ulong GetDomainSetupSize(IntPtr h5file);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern bool WriteDomainSetup(IntPtr h5file, string domainSetup);

		// --------------------------------------------------------------------
		[DllImport(DllFilename, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern unsafe void GetDomainSetup(IntPtr h5file, char* domainSetup);
	}
}
