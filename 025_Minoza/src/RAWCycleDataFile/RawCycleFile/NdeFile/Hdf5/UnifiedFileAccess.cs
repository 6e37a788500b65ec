/*
 * Declares bindings into the native UnifiedFileAccess library for reading and writing acquisition
 * data, application datasets, strings and attributes in files handled through opaque handles.
 * Open, Create or CreateFromDataDescriptors return an IntPtr file handle, which is the first
 * argument of most other calls and is released through Close. A second handle, from
 * GetDomainBuilder, is configured by the Set* calls, passed to CreateFromDataDescriptors,
 * WriteApplicationInfo or WriteUtData, and released with DeleteBuilder. Variable-length text comes
 * in pairs: one call returns a length or size, and a matching call fills a caller-supplied char
 * buffer. Some calls are declared directly; others go through thin inlined wrappers over the
 * private UfaDll class.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5
{
    /// <summary>
    /// Holds only extern declarations and one-line forwarders, with no state of its own. Each
    /// handle is an IntPtr owned by the native library, so nothing here frees it automatically.
    /// </summary>
    internal static class UnifiedFileAccess
    {
        /// <summary>
        /// Every DllImport in this class and in UfaDll resolves against this one name, so renaming
        /// or relocating the native library only needs this constant changed.
        /// </summary>
        private const string DllFilename = "UnifiedFileAccess.dll";

        #region Enumerations

        /// <summary>
        /// Passed by value to SetAllocationTime and CreateApplicationDataset, so it crosses the
        /// boundary as its underlying int. Only Default is given a value; each later member adds
        /// one, making them 0 through 3. Reordering the members would change the integers the
        /// native side receives.
        /// </summary>
        public enum AllocationTime
        {
            Default = 0,
            Early,
            Late,
            Incremental
        }

        #endregion

        #region UFA usage

        #region Native functions

        /// <summary>
        /// The short pointer goes through unchanged, so the marshaller checks no length. The caller
        /// must supply memory at least as large as the native side writes and keep it fixed for the
        /// call. The bool result uses default interop marshalling, a four-byte native boolean.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern unsafe bool ReadAScanAt(IntPtr h5file, long configId, long scanCell, long indexCell, long contextCount, short* ascanData);

        [DllImport(DllFilename)]
        internal static extern unsafe bool ReadFiringSourcesAt(IntPtr h5file, long configId_, long scanOffset, long indexOffset, long contextCount, short* firingPositions);

        /// <summary>
        /// Same arguments as ReadFiringSourcesAt plus a trailing scanCellCount, so one call covers
        /// a run of scan cells instead of a single one.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern unsafe bool ReadFiringSources(IntPtr h5file, long configId_, long scanOffset, long indexOffset, long contextCount, short* firingPositions, long scanCellCount);

        [DllImport(DllFilename)]
        internal static extern unsafe bool WriteFiringSourcesAt(IntPtr h5file, long configId_, long scanOffset, long indexOffset, long contextCount, short* firingPositions);

        [DllImport(DllFilename)]
        internal static extern ulong GetLawFileSize(IntPtr h5file, long configId);
        /// <summary>
        /// The law text is converted to a null-terminated UTF-8 copy for the call, whatever the
        /// ANSI settings elsewhere.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern bool WriteLawFile(IntPtr h5file, long configId, [MarshalAs(UnmanagedType.LPUTF8Str)] string lawFile);
        /// <summary>
        /// The native side fills a buffer owned by the caller. GetLawFileSize takes the same handle
        /// and configuration id and reports a size. The pointer is passed raw, so the CharSet
        /// settings on this import do not convert what is written into it.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe void ReadLawFile(IntPtr h5file, long configId, char* lawFile);

        [DllImport(DllFilename)]
        internal static extern ulong GetCustomOverlaySize(IntPtr h5file);
        /// <summary>
        /// Paired with GetCustomOverlaySize and ReadCustomOverlay, and keyed only by the file
        /// handle, not by a configuration id.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern bool WriteCustomOverlay(IntPtr h5file, [MarshalAs(UnmanagedType.LPUTF8Str)] string customOverlay);
        /// <summary>
        /// Like ReadLawFile, the caller owns and sizes the buffer the native side writes into.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe void ReadCustomOverlay(IntPtr h5file, char* overlayCustom);

        // Write Firing Sources using the Scan Offsets returned from a call to ReadLawFile
        [DllImport(DllFilename)]
        internal static extern unsafe bool WriteFiringSourcesAtWithScanOffsets(IntPtr h5File, long configId_, long* scanOffsets_, long indexOffset_, long contextCount_, short* firingSourcesData_);

        /// <summary>
        /// Plural form of ReadAScanAt: scanCellCount sets how many scan cells are read in one call,
        /// so the buffer must hold that many cells' worth of samples.
        /// </summary>
        [DllImport(DllFilename)]
        internal unsafe static extern bool ReadAScans(IntPtr h5file, long configId, long scanCell, long indexCell, long contextCount, short* ascanData, long scanCellCount);

        /// <summary>
        /// Status values are bytes, and ascanStatusCount travels with the pointer as an explicit
        /// element count, alongside scanCellCount for the range of cells.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern unsafe bool ReadAScanStatus(IntPtr h5file, long configId, long scanCell, long indexCell, byte* ascanStatus, long ascanStatusCount, long scanCellCount);

        [DllImport(DllFilename)]
        internal static extern unsafe bool ReadAScanStatusAt(IntPtr h5file, long configId, long scanCell, long indexCell, byte* ascanStatus, long ascanStatusCount);

        /// <summary>
        /// TFM amplitudes are floats, unlike the short A-scan samples, so a short buffer cannot be
        /// reused here.
        /// </summary>
        [DllImport(DllFilename)]
        internal unsafe static extern bool ReadTfmAmplitudeAt(IntPtr h5file, long configId, long scanOffset, long indexOffset, long contextCount, float* tfmData);

        /// <summary>
        /// Counts columns rather than contexts, and scanCellCount extends the read over several
        /// scan cells.
        /// </summary>
        [DllImport(DllFilename)]
        internal unsafe static extern bool ReadTfmAmplitudes(IntPtr h5file, long configId, long scanCell, long indexCell, long columnCount, float* tfmData, long scanCellCount);

        [DllImport(DllFilename)]
        internal unsafe static extern bool ReadTfmStatusAt(IntPtr h5file, long configId, long scanOffset, long indexOffset, byte* tfmStatus, long tfmStatusCount);

        /// <summary>
        /// Multi-cell version of ReadTfmStatusAt, with the same byte buffer and count plus
        /// scanCellCount.
        /// </summary>
        [DllImport(DllFilename)]
        internal unsafe static extern bool ReadTfmStatus(IntPtr h5file, long configId, long scanOffset, long indexOffset, byte* tfmStatus, long tfmStatusCount, long scanCellCount);


        /// <summary>
        /// Write counterpart of ReadAScanAt with the same argument order; the caller's buffer is
        /// only read by the native side.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern unsafe bool WriteAScanAt(IntPtr h5file, long configId, long scanCell, long indexCell, long contextCount, short* ascanData);

        /// <summary>
        /// Takes a pointer to an array of scan offsets in place of a single scan cell, so data for
        /// several scan positions can go out in one call.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern unsafe bool WriteAScanAtWithScanOffsets(IntPtr h5File, long configId_, long* scanOffsets_, long indexOffset_, long contextCount_, short* ascanData_);

        /// <summary>
        /// Status bytes are written with an explicit count, mirroring ReadAScanStatusAt.
        /// </summary>
        [DllImport(DllFilename)]
        internal unsafe static extern bool WriteAScanStatusAt(IntPtr h5file, long configId, long scanCell, long indexCell, byte* ascanStatus, long ascanStatusCount);

        /// <summary>
        /// Offset-array form of WriteAScanStatusAt; statusCount is the only length passed with the
        /// status buffer.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern unsafe bool WriteAScanStatusAtWithScanOffsets(IntPtr h5File, long configId_, long* scanOffsets_, long indexOffset_, byte* status_, long statusCount_);

        /// <summary>
        /// Float amplitudes addressed by scan and index cell, with columnCount in the position that
        /// A-scan calls use for contextCount.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern unsafe bool WriteTfmAmplitudeAt(IntPtr h5file, long configId, long scanCell, long indexCell, long columnCount, float* tfmAmplitudeData);

        /// <summary>
        /// Write counterpart of ReadTfmStatusAt.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern unsafe bool WriteTfmStatusAt(IntPtr h5file, long configId, long scanCell, long indexCell, byte* status, long statusCount);

        /// <summary>
        /// Path and type name are converted to ANSI. ThrowOnUnmappableChar with best-fit mapping
        /// disabled makes a character with no ANSI equivalent raise an exception instead of being
        /// silently replaced. dimensions and chunkSize carry no length, so dimensionCount is the
        /// only count passed with them.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe void CreateApplicationDataset(IntPtr h5File, string datasetPath, string dataTypeName, long dataTypeSize, long dimensionCount, long* dimensions, long* chunkSize, byte compressionLevel, AllocationTime allocationTime);

        /// <summary>
        /// Data is untyped, so offset and count arrays alone define the region written. The buffer
        /// must match the element size given when the dataset was created.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe bool WriteApplicationDataset(IntPtr h5File, string datasetPath, long* dataOffset, long* countSizes, void* data);

        /// <summary>
        /// Mirror of WriteApplicationDataset; dimSizes gives the extent to read starting at
        /// dataOffset.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe bool ReadApplicationDataset(IntPtr h5File, string datasetPath, long* dataOffset, long* dimSizes, void* data);

        /// <summary>
        /// Returns a size for a dataset by path; with GetApplicationDatasetDimensionSizes it lets a
        /// caller size a buffer before ReadApplicationDataset.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern ulong GetApplicationDatasetDataSize(IntPtr h5File, string datasetPathName_);

        /// <summary>
        /// maxDimSizeCount bounds how many entries the caller's dimSizes array can take.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe bool GetApplicationDatasetDimensionSizes(IntPtr h5File, string datasetPath, long* dimSizes, long maxDimSizeCount);

        /// <summary>
        /// Writes one scan position's data into an application dataset through an untyped pointer.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe bool WriteApplicationScanAt(IntPtr h5File, string datasetPath, long scanOffset_, long indexOffset_, long contextCount_, void* scanData_);

        /// <summary>
        /// Scan data is untyped, so singleScanSize gives the native side the size of one scan when
        /// stepping through the offsets array.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe bool WriteApplicationScanAtWithScanOffsets(IntPtr h5File, string datasetPath, long* scanOffsets_, long indexOffset_, long contextCount_, void* scanData_, long singleScanSize);

        /// <summary>
        /// Reads into a short buffer, unlike the untyped write counterpart, so the dataset's
        /// element size must suit shorts.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe bool ReadApplicationScanAt(IntPtr h5File, string datasetPath, long scanOffset_, long indexOffset_, long contextCount_, short* scanData_);

        /// <summary>
        /// scanPositionsToRead sets how many consecutive scan positions are read into the buffer.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe bool ReadApplicationScans(IntPtr h5File, string datasetPath, long scanOffset_, long indexOffset_, long contextCount_, short* scanData_, long scanPositionsToRead_);

        /// <summary>
        /// The dataset path is converted to ANSI but the string value to UTF-8, so the two
        /// arguments use different encodings in one call.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern bool WriteApplicationString(IntPtr h5file, string datasetPathName, [MarshalAs(UnmanagedType.LPUTF8Str)] string applicationString, bool overwritten);

        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern ulong GetApplicationStringLength(IntPtr h5file, string datasetPathName);

        /// <summary>
        /// Fills a caller-owned buffer; GetApplicationStringLength takes the same handle and path
        /// and returns a length.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe void ReadApplicationString(IntPtr h5file, string datasetPathName, char* applicationString);

        /// <summary>
        /// Returns a builder handle separate from any file handle. It is what the Set* calls below
        /// take as their first argument.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern IntPtr GetDomainBuilder();

        [DllImport(DllFilename)]
        internal static extern void SetConfigCount(IntPtr builder, long configCount);

        [DllImport(DllFilename)]
        internal static extern void SetBeamCount(IntPtr builder, long configId, long beamCount);

        [DllImport(DllFilename)]
        internal static extern void SetAscanPointCount(IntPtr builder, long configId, long ascanPointCount);

        [DllImport(DllFilename)]
        internal static extern void SetUtDataGrid(IntPtr builder, long configId, long scanCellCount, long indexCellCount);

        /// <summary>
        /// Unlike the builder setters, this reads from an open file handle and returns three counts
        /// through caller-supplied pointers.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern unsafe void GetUtDataGrid(IntPtr h5File, long configId, long* scanCellCount, long* indexCellCount, long* utCellCount);

        [DllImport(DllFilename)]
        internal static extern void SetMaximumGateCount(IntPtr builder, long configId, long maximumGateCount);

        [DllImport(DllFilename)]
        internal static extern void SetUtData(IntPtr builder, long configId, bool hasAscanData, long ascanAmplitudeDataSize, bool hasCscanData, long cscanAmplitudeDataSize, long cscanPositionDataSize, long ascanAmplitudeSampleMin, long ascanAmplitudeSampleMax, bool isRaster);

        /// <summary>
        /// Per-configuration allocation mode on the builder, using the same enum as
        /// CreateApplicationDataset.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern void SetAllocationTime(IntPtr builder, long configId, AllocationTime allocationTime);

        /// <summary>
        /// chunkSize points to dimCount longs; no other length is passed.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern unsafe void SetChunkSize(IntPtr builder, long configId, long dimCount, long* chunkSize);

        /// <summary>
        /// Takes the file handle, not the builder.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern ulong GetChunkCacheSize(IntPtr h5File, long configId);

        /// <summary>
        /// Records on the builder whether a configuration has TFM and FMC data and its column and
        /// row counts.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern void SetTfmFmcData(IntPtr builder, long configId, bool hasTfmData, bool hasFmcData, long columnCount, long rowCount);

        /// <summary>
        /// Releases a handle obtained from GetDomainBuilder; the IntPtr is passed by value, so the
        /// caller's copy is left unchanged.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern void DeleteBuilder(IntPtr builder);

        // For file supporting V6 format. 

        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern bool WriteApplicationAttribute(IntPtr h5file, string datasetPathName, string attributeName, [MarshalAs(UnmanagedType.LPUTF8Str)] string attributeValue);

        /// <summary>
        /// Length counterpart of ReadApplicationAttribute for the same path and attribute name.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern ulong GetApplicationAttributeLength(IntPtr h5file, string datasetPathName, string attributeName);

        /// <summary>
        /// Fills a caller-owned buffer.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe void ReadApplicationAttribute(IntPtr h5file, string datasetPathName_, string attributeName, char* attributeValue);

        /// <summary>
        /// Reads a count from an open file, not from a builder.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern ulong GetConfigDataCount(IntPtr h5file);

        /// <summary>
        /// No CharSet is set, and a C# DllImport then marshals these strings as ANSI. This differs
        /// from the UTF-8 marshalling of the string values elsewhere. It takes a builder handle.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern void WriteApplicationInfo(IntPtr h5builder, string fileFormatVersion, string companyName, string applicationName, string applicationVersion, string notice);

        /// <summary>
        /// Size counterpart of GetDomainSetup.
        /// </summary>
        [DllImport(DllFilename)]
        internal static extern ulong GetDomainSetupSize(IntPtr h5file);

        /// <summary>
        /// Domain setup text is sent as UTF-8.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern bool WriteDomainSetup(IntPtr h5file, [MarshalAs(UnmanagedType.LPUTF8Str)] string domainSetup);

        /// <summary>
        /// Despite its name, this reads into a buffer supplied by the caller.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern unsafe void GetDomainSetup(IntPtr h5file, char* domainSetup);

        /// <summary>
        /// Takes both an open file handle and a builder handle.
        /// </summary>
        [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
        internal static extern void WriteUtData(IntPtr h5file, long configId, long scanCell, long indexCell, long contextCount, IntPtr builder);

        #endregion

        #region Wrapper functions

        /// <summary>
        /// A byte array is marshalled as a pointer to its elements, so the path's encoding and
        /// termination are whatever the caller put in the array, unlike Create, which takes a
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IntPtr Open(byte[] filename, bool isReadOnly) => UfaDll.Open(filename, isReadOnly);

        /// <summary>
        /// Returns a file handle for later calls. All string arguments go through ANSI conversion
        /// with the strict settings on the UfaDll declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IntPtr Create(string filename, bool isOverwritten, string fileFormatVersion, string companyName, string applicationName, string applicationVersion, string notice ) => UfaDll.Create(filename, isOverwritten, fileFormatVersion, companyName, applicationName, applicationVersion, notice);

        /// <summary>
        /// Needs a builder prepared through GetDomainBuilder and the Set* calls. useChunks is
        /// passed as a boolean alongside the builder's chunk settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IntPtr CreateFromDataDescriptors(string filename, IntPtr h5builder, bool isOverwritten, string fileFormatVersion, string companyName, string applicationName, string applicationVersion, string notice, bool useChunks) => UfaDll.CreateFromDataDescriptors(filename, h5builder, isOverwritten, fileFormatVersion, companyName, applicationName, applicationVersion, notice, useChunks);

        /// <summary>
        /// Forwards the handle unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void Flush(IntPtr h5file) => UfaDll.Flush(h5file);

        /// <summary>
        /// The handle is passed by reference, so the native side gets the address of the caller's
        /// variable and can overwrite it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void Close(ref IntPtr h5file) => UfaDll.Close(ref h5file);

        /// <summary>
        /// Takes a path string marshalled as UTF-8, whereas IsFileSupported below takes raw bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool IsFormatValid(string path) => UfaDll.IsFormatValid(path);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool IsFileSupported(byte[] path) => UfaDll.IsFileSupported(path);

        /// <summary>
        /// No CharSet is given, so the dataset path is marshalled as ANSI by default.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool ApplicationDatasetExists(IntPtr h5file, string datasetPath) => UfaDll.ApplicationDatasetExists(h5file, datasetPath);

        /// <summary>
        /// Caller-owned buffer; GetFileVersionStringLength returns the matching length.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void GetFileVersionString(IntPtr h5file, char* fileVersion) => UfaDll.GetFileVersionString(h5file, fileVersion);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static ulong GetFileVersionStringLength(IntPtr h5file) => UfaDll.GetFileVersionStringLength(h5file);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static ulong GetFileSize(IntPtr h5file) => UfaDll.GetFileSize(h5file);

        /// <summary>
        /// The length that pairs with ReadApplicationVersion.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static ulong ReadApplicationVersionLength(IntPtr h5file) => UfaDll.ReadApplicationVersionLength(h5file);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void ReadApplicationVersion(IntPtr h5file, char* fileVersion) => UfaDll.ReadApplicationVersion(h5file, fileVersion);
        
        /// <summary>
        /// Same length-then-read pair as the application version, for a separate stored value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static ulong ReadOriginalApplicationVersionLength(IntPtr h5file) => UfaDll.ReadOriginalApplicationVersionLength(h5file);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void ReadOriginalApplicationVersion(IntPtr h5file, char* fileVersion) => UfaDll.ReadOriginalApplicationVersion(h5file, fileVersion);

        #endregion

        #endregion
        
        #region UFA DLL Wrappers

        /// <summary>
        /// Private, so only the wrappers above can reach these declarations. Each wrapper forwards
        /// its arguments unchanged, and AggressiveInlining asks the JIT to drop the extra call.
        /// </summary>
        private static class UfaDll
        {
            #region Native functions

            // Open a File
            [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
            internal static extern IntPtr Open(byte[] filename, bool isReadOnly);

            //  Create a File
            [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
            internal static extern IntPtr Create(string filename, bool isOverwritten, string fileFormatVersion, string companyName, string applicationName, string applicationVersion, string notice );

            // Create a File with given binary data descriptors
            [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
            internal static extern IntPtr CreateFromDataDescriptors(string filename, IntPtr h5builder, bool isOverwritten, string fileFormatVersion, string companyName, string applicationName, string applicationVersion, string notice, bool useChunks);

            /// <summary>
            /// Pushes pending writes for the given handle to the native side.
            /// </summary>
            [DllImport(DllFilename)]
            internal static extern void Flush(IntPtr h5file);

            /// <summary>
            /// Receives the address of the caller's handle variable, the same reference the outer
            /// Close wrapper forwards.
            /// </summary>
            [DllImport(DllFilename)]
            internal static extern void Close(ref IntPtr h5file);

            /// <summary>
            /// Declared with LPUTF8Str, so this path is sent as UTF-8 even though the class's other
            /// path strings are ANSI.
            /// </summary>
            [DllImport(DllFilename)]
            internal static extern bool IsFormatValid([MarshalAs(UnmanagedType.LPUTF8Str)] string path);

            /// <summary>
            /// Receives a pointer to the bytes of the array.
            /// </summary>
            [DllImport(DllFilename)]
            internal static extern bool IsFileSupported(byte[] path);

            /// <summary>
            /// Has no CharSet, so the string uses the default ANSI marshalling.
            /// </summary>
            [DllImport(DllFilename)]
            internal static extern bool ApplicationDatasetExists(IntPtr h5file, string datasetPath);

            // Get version of UFA file format
            [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
            internal static extern unsafe void GetFileVersionString(IntPtr h5file, char* fileVersion);

            // Get number of characters needed to store file version
            [DllImport(DllFilename)]
            internal static extern ulong GetFileVersionStringLength(IntPtr h5file);

            // Get size of file in bytes
            [DllImport(DllFilename)]
            internal static extern ulong GetFileSize(IntPtr h5file);

            // Get number of UTF8 characters used to store the application version from /UFA/ApplicationInfo.
            [DllImport(DllFilename)]
            internal static extern ulong ReadApplicationVersionLength(IntPtr h5file);

            // Get the application version from /UFA/ApplicationInfo.
            [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
            internal static extern unsafe void ReadApplicationVersion(IntPtr h5file, char* fileVersion);

            /// <summary>
            /// Length call that pairs with ReadOriginalApplicationVersion, following the same
            /// pattern as ReadApplicationVersionLength.
            /// </summary>
            [DllImport(DllFilename)]
            internal static extern ulong ReadOriginalApplicationVersionLength(IntPtr h5file);
            /// <summary>
            /// Writes into the caller's buffer, which the caller must size from the length call
            /// above.
            /// </summary>
            [DllImport(DllFilename, CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
            internal static extern unsafe void ReadOriginalApplicationVersion(IntPtr h5file, char* fileVersion);
            #endregion
        }

        #endregion
    }
}
