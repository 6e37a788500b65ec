/*
 * Opens, creates and saves X3 files by handing each call to the underlying raw cycle file, and
 * reads and writes their preview and setup sections. Reading a setup runs business, then model,
 * then law files, then custom overlay, because the law files are looked up by the group IDs in the
 * business setup. Writing a setup stores business and model XML with their versions, then law
 * files and overlay. HDF5 files also get a JSON domain setup, and the preview can be written last.
 * The _nextNDEFeature flag picks one of two format version strings, and every save path and the
 * domain export must use the same choice.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Minoza.BusinessCore.Setup;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.Foundation.ExtensibleFile;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.FileAccess.Serializers.DomainSetup;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;

using Minoza.FileAccess.Serializers;
using Minoza.FileAccess.Diagnostic;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace Minoza.FileAccess.X3File
{
    public sealed partial class X3File : IX3File, IX3FileReader
    {
        /// <summary>
        ///     Attach to file for reading and writing
        /// </summary>
        /// <param name="fullFilePathName"></param>
        /// <param name="readOnly"></param>
        /// <param name="fileMode">If the file is opening for writing, the FileMode is ignored.</param>
        public bool OpenExisting(string fullFilePathName, bool readOnly = true,
            FileMode fileMode = FileMode.Open, FileShare fileShare = FileShare.None)
        {
            // Every exception becomes false, so callers cannot tell a missing file from an
            // unreadable one.
            try
            {
                var streamMode = readOnly ? RawCycleStreamMode.ReadOnly : RawCycleStreamMode.ReadWrite;
                return RawCycleFile.Open(fullFilePathName, streamMode, fileMode,false, fileShare);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     Create new X3 file and place it on the local file system.
        /// </summary>
        /// <param name="fullFilePathName">Define full path to the file.</param>
        /// <param name="fileMode">File open mode.</param>
        public void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType)
        {
            // Delegates with a zero patch size.
            Create(fullFilePathName, fileMode, placementType, new Size(0));
        }

        /// <summary>
        ///     Create new X3 file and place it on the local file system.
        /// </summary>
        /// <param name="fullFilePathName">Define full path to the file.</param>
        /// <param name="fileMode">File open mode.</param>
        /// <param name="dataAreaPatchSize">Optimization parameter. Suggests optimal size in bytes which is used to increase data area size if it not enough to store new data. Set this parameter to zero if you want to resize data area by smallest possible size that is enough to store new data.</param>
        public void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType, Size dataAreaPatchSize)
        {
            // The same flag and string pair also appear in Save, SaveAndClose and
            // ExportDomainSetup, and all four must change together.
            RawCycleFile.Create(fullFilePathName, fileMode, placementType, dataAreaPatchSize, _nextNDEFeature ? "4.0.0-Dev" : "3.3.0");
        }

        /// <summary>
        ///     Initilialize empty file.
        /// </summary>
        public void Initialize()
        {
            RawCycleFile.Initialize();
        }

        /// <summary>
        ///     Save the bufferized info and settings to the file, and close it it.
        /// </summary>
        public void SaveAndClose()
        {
            RawCycleFile.SaveAndClose(_nextNDEFeature ? "4.0.0-Dev" : "3.3.0");
        }

        /// <summary>
        ///     Save the bufferized info and settings to the file.
        /// </summary>
        public void Save()
        {
            RawCycleFile.Save(_nextNDEFeature ? "4.0.0-Dev" : "3.3.0");
        }

        /// <summary>
        ///     Discard bufferized info and settings and close the file.
        /// </summary>
        public void DiscardAndClose()
        {
            RawCycleFile.DiscardAndClose();
        }

        public void Dispose()
        {
           // Releases whichever backend the constructor created.
           _disposable.Dispose();
        }

        /// <summary>
        ///     Preview section.
        /// </summary>
        public X3Preview ReadPreview()
        {
            // ReadPreview fills the version by reference, and this overload discards it.
            var version = default(Version);
            return ReadPreview(ref version);
        }

        internal X3Preview ReadPreview(ref Version version)
        {
            // HasPreview already reads the preview bytes, so a successful call reads the section
            // twice.
            if (!HasPreview)
            {
                return null;
            }

            try
            {
                return ReadAndDeserializePreview(ref version);
            }
            catch (FileIntegrityException exception)
            {
                LogReadError(exception);
                throw;
            }
            catch (Exception exception)
            {
                LogReadError(exception);
                throw;
            }
        }

        public void WritePreview(X3Preview preview)
        {
            var previewBytes = PreviewInfoSerializer.Serialize(preview);
            RawCycleFile.WritePreview(previewBytes, PreviewInfoSerializer.CurrentVersion);
        }

        /// <summary>
        ///     Setup section.
        /// </summary>
        public Setup ReadSetup()
        {
            List<string> businessConversions, modelConversions;
            return ReadSetup(out businessConversions, out modelConversions);
        }

        public Setup ReadSetup(out List<string> businessConversions, out List<string> modelConversions)
        {
            try
            {
                // Business is read first because ReadLawFiles takes its group IDs. A null business
                // setup yields null law files.
                var businessSetup = ReadAndDeserializeBusinessSetup(out businessConversions);
                var modelSetup = ReadAndDeserializeModelSetup(out modelConversions);
                var lawFiles = ReadLawFiles(businessSetup);
                var customOverlaySetup = ReadCustomOverlaySetup();

                return new Setup(businessSetup, modelSetup, lawFiles, customOverlaySetup);
            }
            catch (FileIntegrityException exception)
            {
                LogReadError(exception);
                throw;
            }
            catch (Exception exception)
            {
                LogReadError(exception);
                businessConversions = null;
                modelConversions = null;

                return new Setup(businessSetup:null, modelSetup: null, lawFiles: null, null);
            }
        }

        public void WriteSetup(Setup setup)
        {
            WriteSetup(setup, false);
        }

        public void WriteSetupAndPreview(Setup setup)
        {
            WriteSetup(setup, true);
        }

        public Position GetPositionMin()
        {
            // Without a data section, min and max are default positions in millimetres, and the
            // file is not asked.
            return !HasData ? new Position(PositionUnitType.Millimeter) : RawCycleFile.GetPositionMin();
        }

        public Position GetPositionMax()
        {
            return !HasData ? new Position(PositionUnitType.Millimeter) : RawCycleFile.GetPositionMax();
        }

        public IReadOnlyList<Position> GetAllPositions()
        {
            // Returns null, not an empty list, when there is no data.
            return HasData ? RawCycleFile.GetAllPositions() : null;
        }

        public PositionStatus ReadAt(Position position, out IRawCycleData rawCycleData)
        {
            // Unlike the position getters, this has no HasData guard.
            return RawCycleFile.ReadAt(position, out rawCycleData);
        }

        public bool WriteNext(IRawCycleData rawCycleData)
        {
            RawCycleFile?.WriteNext(rawCycleData);
            return true;
        }

        public PositionStatus WriteAt(Position position, IRawCycleData rawCycleData)
        {
            RawCycleFile.WriteAt(position, rawCycleData);
            return PositionStatus.PositionInUse;
        }

        public PositionStatus OverwriteRawCscanAt(Position position, IRawCycleData rawCycleData)
        {
            return RawCycleFile.OverwriteRawCscanAt(position, rawCycleData);
        }

        public Size GetPatchSize()
        {
            return RawCycleFile.GetPatchSize();
        }

        public void SetPatchSize(Size capacity)
        {
            RawCycleFile.SetPatchSize(capacity);
        }

        public IReadOnlyList<IRawCycleDescriptor> GetDescriptors()
        {
            return RawCycleFile.GetDescriptors();
        }

        public uint ComputeChecksumOnData()
        {
            return RawCycleFile.ComputeChecksumOnData();
        }

        public static FileType GetFileType(string fullFilePathName)
        {
            // Only the HDF5 test is made. Anything it rejects is reported as ExtensibleFile.
            if (PreviewNdeFile.IsValidHdf5(fullFilePathName))
            {
                return FileType.Hdf5;
            }

            return FileType.ExtensibleFile;
        }

        private void WriteCustomOverlay(CustomOverlaySetup setup)
        {
            // A null overlay writes nothing.
            if (setup is null)
            {
                return;
            }
            
            RawCycleFile.WriteCustomOverlay(setup.DxfFile, setup.FileName);
        }

        private void WriteLawFiles(IReadOnlyDictionary<uint, byte[]> lawFiles)
        {
            if (lawFiles == null)
            {
                return;
            }

            // ReadLawFiles stores whatever ReadLawFile returns, null included. Such entries are
            // skipped here, so nothing is written for those IDs.
            foreach (var lawFile in lawFiles)
            {
                var id = lawFile.Key;
                var lawContent = lawFile.Value;

                if (lawContent == null)
                {
                    continue;
                }

                RawCycleFile.WriteLawFile(id, lawContent);
            }
        }

        private void WriteSetup(Setup setup, bool addPreview)
        {
            // Business and Model must be non-null, because their Version is read directly. Build
            // types missing from the serializer maps throw KeyNotFoundException before anything is
            // written.
            var businessSetupBuffer = BusinessSetupSerializer.Serialize(setup.Business);
            var businessVersion = BusinessSetupSerializer.ToVersion(setup.Business.Version);
            RawCycleFile.WriteBusinessSetup(businessSetupBuffer, businessVersion);

            var modelSetupBuffer = ModelSetupSerializer.Serialize(setup.Model);
            var modelVersion = ModelSetupSerializer.ToVersion(setup.Model.Version);
            RawCycleFile.WriteModelSetup(modelSetupBuffer, modelVersion);

            WriteLawFiles(setup.LawFiles);
            WriteCustomOverlay(setup.CustomOverlaySetup);

            // Only HDF5 files carry the JSON domain setup. Head and tail stay null unless
            // ReadHistoricalHeadTail reports success.
            if (_fileType == FileType.Hdf5)
            {
                try
                {
                    long? head = null, tail = null;
                    if (RawCycleFile.ReadHistoricalHeadTail(out var h, out var t))
                    {
                        head = h;
                        tail = t;
                    }

                    var customOverlayFile = setup.CustomOverlaySetup?.FileName;

                    ExportDomainSetup(setup, head, tail, customOverlayFile);
                }
                catch (Exception ex)
                {
                    // Failing to export the domain setup to hdf5 should be harmless to opening the file.
                    DiagnosticSingleton.LogError($"Could not export domain setup due to {ex.Message} {ex.Data} {ex.StackTrace}");
                }
            }

            if (addPreview)
            {
                // The preview is rebuilt from the same setup parts, so it matches the sections
                // just written.
                var bufPreview = PreviewInfoSerializer.Serialize( new X3Preview(setup.Business, setup.Model));
                RawCycleFile.WritePreview(bufPreview, PreviewInfoSerializer.CurrentVersion);
            }
        }

        private void ExportDomainSetup(Setup setup, long? head, long? tail, string customOverlayFile)
        {
            string jsonSetup;
            
            // Circular historical placement counts as historical too.
            var isHistorical = (RawCycleFile.DataPlacement == RawCycleDataPlacementType.Historical || RawCycleFile.DataPlacement == RawCycleDataPlacementType.CircularHistorical);

            // The 4.0 path also receives the file's format version, and it returns early so only
            // one domain setup is written.
            if (_nextNDEFeature)
            {
                var convertedSetup40 = Serializers.DomainSetup40.DomainSetupConverter.Convert(setup, "4.0.0-Dev", RawCycleFile.FileFormatVersion, isHistorical, head, tail, customOverlayFile);
                jsonSetup = Serializers.DomainSetup40.DomainSetupSerializer.Serialize(convertedSetup40);
                RawCycleFile.WriteDomainSetup(jsonSetup, "4.0.0-Dev");
                return;
            }

            var convertedSetup = Serializers.DomainSetup.DomainSetupConverter.Convert(setup, "3.3.0", isHistorical, head, tail, customOverlayFile);
            jsonSetup = Serializers.DomainSetup.DomainSetupSerializer.Serialize(convertedSetup);
            RawCycleFile.WriteDomainSetup(jsonSetup, "3.3.0");
        }

        private bool HasNonEmptyPreviewSection()
        {
            if (RawCycleFile == null)
            {
                return false;
            }
            
            if (!RawCycleFile.HasPreviewSection())
            {
                return false;
            }

            var version = default(Version);
            var buffer = RawCycleFile.ReadPreview(ref version);
            // A null or zero-length buffer counts as no preview.
            return buffer?.Length > 0;
        }

        private X3Preview ReadAndDeserializePreview(ref Version version)
        {
            // ReadPreview fills version by reference, and the deserializer then uses it.
            byte[] previewBuffer = RawCycleFile.ReadPreview(ref version);
            if (previewBuffer == null)
            {
                return null;
            }

            return PreviewInfoSerializer.Deserialize(previewBuffer, version);
        }

        private BusinessSetup ReadAndDeserializeBusinessSetup(out List<string> conversions)
        {
            // Conversions stay null when the section is absent. TryParseSetup, in contrast, always
            // sets a list.
            conversions = null;

            var version = default(Version);
            byte[] buffer = RawCycleFile.ReadBusinessSetup(ref version);
            if (buffer == null)
            {
                return null;
            }

            // This is also null when TryParseSetup fails.
            return BusinessSetupSerializer.Deserialize(buffer, version, out conversions);
        }

        private ModelSetup ReadAndDeserializeModelSetup(out List<string> conversions)
        {
            conversions = null;

            var version = default(Version);
            byte[] buffer = RawCycleFile.ReadModelSetup(ref version);
            if (buffer == null)
            {
                return null;
            }

            return ModelSetupSerializer.Deserialize(buffer, version, out conversions);
        }

        /// <summary>
        /// Only the first device setup is inspected, and a missing or empty level at any depth
        /// returns null. Example: groups with IDs 1 and 3 plus a null entry give [1, 3]. If every
        /// group is null, the list is empty.
        /// </summary>
        private static IReadOnlyCollection<uint> GetPhasedArrayGroupsIds(BusinessSetup businessSetup)
        {
            var deviceSetups = businessSetup?.DeviceSetups;
            if (deviceSetups == null)
            {
                return null;
            }

            if (deviceSetups.Count == 0)
            {
                return null;
            }

            var deviceSetup = deviceSetups[0];
            if (deviceSetup == null)
            {
                return null;
            }

            var contextGroupSetups = deviceSetup.ContextGroupSetups;
            if (contextGroupSetups == null)
            {
                return null;
            }

            if (contextGroupSetups.Count == 0)
            {
                return null;
            }

            var ids = new List<uint>();
            foreach (var contextGroupSetup in contextGroupSetups)
            {
                if (contextGroupSetup != null)
                {
                    ids.Add(contextGroupSetup.ID);
                }
            }

            return ids;
        }

        private IReadOnlyDictionary<uint, byte[]> ReadLawFiles(BusinessSetup businessSetup)
        {
            var phasedArrayGroupsIds = GetPhasedArrayGroupsIds(businessSetup);
            if (phasedArrayGroupsIds == null)
            {
                return null;
            }

            // An empty ID list, when every group entry was null, gives null like a missing one.
            if (phasedArrayGroupsIds.Count == 0)
            {
                return null;
            }

            var lawFiles = new Dictionary<uint, byte[]>();
            foreach (var id in phasedArrayGroupsIds)
            {
                var lawFileBytes = RawCycleFile.ReadLawFile(id);
                // Add throws ArgumentException if two groups share an ID.
                lawFiles.Add(id,lawFileBytes);
            }

            return lawFiles;
        }

        private CustomOverlaySetup ReadCustomOverlaySetup()
        {
            var dxfFileName = RawCycleFile.ReadCustomOverlayFileName();
            var dxfFileBytes = RawCycleFile.ReadCustomOverlayFile();
            // An overlay object is always returned, even when neither name nor bytes were found.
            return new CustomOverlaySetup(dxfFileName, dxfFileBytes);
        }

        private void LogReadError(Exception e)
        {
            // Reading Name calls RawCycleFile. With no logger, nothing is recorded.
            var message = $"An error occur while reading {Name}";
            _logger?.LogError(message, e);
        }
    }
}
