/*
 * Wraps one raw cycle file backend chosen at construction: an OdatFile for the extensible format
 * or an NDE file for HDF5. The same object serves as RawCycleFile for all operations and as
 * _disposable for Dispose. The properties report open state, access mode and which sections exist
 * by asking that backend. The _nextNDEFeature flag is only stored here and picks the format
 * version strings in the other part of the class.
 */
using System;
using System.Runtime.CompilerServices;

using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.Foundation.ExtensibleFile;
using Minoza.FileAccess.FreedomFile;
using Minoza.FileAccess.Serializers;
using Minoza.FileAccess.Serializers.DomainSetup;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;

using Minoza.DiagnosticFoundation;

namespace Minoza.FileAccess.X3File
{
    public sealed partial class X3File : IX3File, IX3FileReader, IDisposable
    {
        private readonly ILogger _logger;
        private readonly FileType _fileType;
        /// <summary>
        /// This is the same object as RawCycleFile, kept as IDisposable so Dispose needs no cast.
        /// </summary>
        private readonly IDisposable _disposable;
        private readonly bool _nextNDEFeature;

        public IRawCycleFile RawCycleFile { get; }

        #region Properties

        public string Name => RawCycleFile.Name;
        public bool IsOpen => RawCycleFile.IsOpen;
        /// <summary>
        /// IsReadable and IsWritable guard against a null file, but the other properties
        /// dereference it directly.
        /// </summary>
        public bool IsReadable => RawCycleFile != null && (RawCycleFile.StreamMode == RawCycleStreamMode.ReadOnly || RawCycleFile.StreamMode == RawCycleStreamMode.ReadWrite);
        public bool IsWritable => RawCycleFile != null && RawCycleFile.StreamMode == RawCycleStreamMode.ReadWrite;

        /// <summary>
        /// Each read of this property reads the preview bytes from the file.
        /// </summary>
        public bool HasPreview => HasNonEmptyPreviewSection();

        public bool HasBusinessSetup => RawCycleFile.HasBusinessSetupSection();

        public bool HasModelSetup => RawCycleFile.HasModelSetupSection();
        public bool HasModelAndBusinessSetup => HasBusinessSetup && HasModelSetup;
        public bool HasData => RawCycleFile.HasDataSection();
        public bool HasDataDescriptor => RawCycleFile.HasDescriptorSection();

        #endregion

        /// <summary>
        ///     Create X3File object
        /// </summary>
        /// <param name="nextNDEFeature">this parameter should be removed in final version, it is temporary hack</param>
        public X3File(FileType type = FileType.ExtensibleFile, bool nextNDEFeature = false)
        {
            _nextNDEFeature = nextNDEFeature;
            // The logger is taken once at construction. LogReadError tolerates it being null.
            _logger = Diagnostic.DiagnosticSingleton.Instance.Logger;

            _fileType = type;
            switch (_fileType)
            {
                case FileType.ExtensibleFile:
                    var odatFile = new OdatFile();
                    RawCycleFile = odatFile;
                    _disposable = odatFile;
                    return;
                case FileType.Hdf5:
                {
                    // Whether the cache is forced off comes from DebugOptions.
                    var ndeFile = NdeFileFactory.Create(DebugOptions.FileOptionForceDisableCache);
                    _disposable = ndeFile;
                    RawCycleFile = ndeFile;
                    return;
                }
                default:
                    // Every constructed instance has a non-null RawCycleFile, because unknown
                    // types throw here.
                    throw new ArgumentException($"Unknown value {type}");
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public ulong GetHdf5FileSize()
        {
            if (_fileType == FileType.Hdf5)
            {
                // The result is the file size plus the chunk cache size. The cast assumes the
                // factory's object is an NdeFile, and other file types return 0.
                return ((NdeFile) RawCycleFile).GetHdf5FileSize() + ((NdeFile) RawCycleFile).GetHdf5ChunkCacheSize();
            }

            return 0;
        }
    }
}
