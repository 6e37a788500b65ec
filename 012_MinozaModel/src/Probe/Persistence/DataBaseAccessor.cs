/*
 * Keeps an on-disk store of probe and wedge files under RootPath, where each immediate subfolder
 * is a serie and each file yields one ProbeIdentifier taken from its name or its content. Update
 * rebuilds two in-memory indexes from a fresh scan: a serie-to-model-to-identifier tree and a flat
 * identifier-to-path map. The constructor and Import both call Update. Add writes through the type
 * accessor and then inserts into both indexes, and Remove deletes the file and prunes both.
 * Presence checks and reads use only the flat map, while GetSeries and GetIdentifiers(serie) use
 * the tree, so every change must keep the two in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Minoza.Foundation;
using Minoza.Model.Diagnostic;
using ProbeWedge.IO;
using static Minoza.BusinessCore.PhasedArray.ProbeConfigurationTypeExtensions;

namespace Minoza.Model.Probe.Persistence
{
    internal class DataBaseAccessor<T> : IProbeSource<T>
        where T : class
    {
        /// <summary>
        /// Tree of serie key, then model key, then identifiers. After Update the serie keys are
        /// subfolder names; Add keys by GetSerie(id), which is also the folder BuildFilePath writes
        /// into.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<ProbeIdentifier>>> _idDictionary;
        /// <summary>
        /// Flat map from identifier to file path, used by Contains, TryGet, GetFilePath and
        /// TryReadProbe.
        /// </summary>
        private Dictionary<ProbeIdentifier, string> _allIds;

        private readonly ITypeAccessor<T> _typeAccessor;

        // File extensions.
        private readonly List<string> _supportedExtensions;
        /// <summary>
        /// Position in _supportedExtensions of the extension used when writing dual configurations;
        /// every other write uses the first entry. ProbeSourceFactory passes 0 for conventional
        /// sources and 1 for phased array sources.
        /// </summary>
        private readonly int _dualExtensionIndex;

        public string RootPath { get; }
        public bool IsReadOnly { get; }

        public DataBaseAccessor(string directoryPath, IEnumerable<string> supportedExtensions,
            int dualExtensionIndex, bool readOnly, ITypeAccessor<T> typeAccessor)
        {
            if (!Directory.Exists(directoryPath))
            {
                throw new ArgumentException("Invalid directory.");
            }

            if (supportedExtensions == null)
            {
                throw new ArgumentNullException(nameof(supportedExtensions));
            }

            var extensions = supportedExtensions.ToList();
            if (!extensions.Any())
            {
                throw new ArgumentException($"{nameof(supportedExtensions)} cannot be empty.");
            }

            if (typeAccessor == null)
            {
                throw new ArgumentNullException(nameof(typeAccessor));
            }

            // The index must point into the list, so with two extensions only 0 or 1 pass this
            // check.
            if (dualExtensionIndex < 0 || dualExtensionIndex >= extensions.Count)
            {
                throw new ArgumentException(nameof(dualExtensionIndex));
            }

            RootPath = directoryPath;
            // Copies the materialized list, so the caller's sequence is not enumerated again
            // later.
            _supportedExtensions = new List<string>(extensions);
            _dualExtensionIndex = dualExtensionIndex;
            IsReadOnly = readOnly;
            _typeAccessor = typeAccessor;

            // Builds the indexes so that queries work as soon as the constructor returns.
            Update();
        }

        /// <summary>
        /// Presence is decided by the identifier alone. With compareContent the stored file is read
        /// back and compared with Equals, and a failed read counts as not contained.
        /// </summary>
        public bool Contains(T item, bool compareContent = false)
        {
            if (item == null)
            {
                return false;
            }

            var transducerName = _typeAccessor.GetIdentifier(item);
            if (!Contains(transducerName))
            {
                return false;
            }

            if (compareContent)
            {
                if (!TryReadProbe(out var otherItem, transducerName))
                {
                    return false;
                }

                return item.Equals(otherItem);
            }

            return true;
        }

        public bool Contains(ProbeIdentifier identifier)
        {
            return _allIds.ContainsKey(identifier);
        }

        /// <summary>
        /// Writes the file and then indexes it. A throw from Write leaves both indexes unchanged.
        /// </summary>
        public void Add(T item, bool overwrite = false)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(
                    $"Cannot add items to read-only data base.");
            }

            var id = _typeAccessor.GetIdentifier(item);
            if (Contains(id))
            {
                if (!overwrite)
                {
                    throw new ArgumentException("Item already exists : set \"overwrite\" to \"true\" to remove");
                }

                // Clears the old file and index entries so that the final _allIds.Add does not
                // meet a duplicate key.
                Remove(item);
            }

            // Resolves to RootPath/serie/fileName+extension, with serie and extension derived from
            // the identifier.
            var filePath = BuildFilePath(id);
            var path = Path.GetDirectoryName(filePath) ??
                       throw new InvalidOperationException($"Unable to get directory name from '{filePath}'");

            // The serie folder may not exist yet for the first item of a new serie.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            _typeAccessor.Write(item, filePath);

            if (!_idDictionary.TryGetValue(GetSerie(id), out var modelsDictionary))
            {
                modelsDictionary = new Dictionary<string, List<ProbeIdentifier>>();
                _idDictionary.Add(GetSerie(id), modelsDictionary);
            }

            if (!modelsDictionary.TryGetValue(GetModel(id), out var ids))
            {
                ids = new List<ProbeIdentifier>();
                modelsDictionary.Add(GetModel(id), ids);
            }

            ids.Add(id);
            _allIds.Add(id, filePath);
        }

        public IEnumerable<string> GetSeries()
        {
            return _idDictionary.Keys;
        }

        /// <summary>
        /// Checks read-only mode, then removes by the identifier the type accessor derives from the
        /// item.
        /// </summary>
        public void Remove(T item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(
                    $"Cannot remove items from read-only data base.");
            }

            var id = _typeAccessor.GetIdentifier(item);
            Remove(id);
        }

        /// <summary>
        /// The file is deleted first because DeleteFile looks up the path in _allIds; dropping that
        /// entry earlier would leave the file on disk. An unknown identifier changes nothing and
        /// does not throw.
        /// </summary>
        public void Remove(ProbeIdentifier identifier)
        {
            DeleteFile(identifier);

            var serie = GetSerie(identifier);
            if (_idDictionary.TryGetValue(serie, out var models))
            {
                var model = GetModel(identifier);
                if (models.TryGetValue(model, out var ids))
                {
                    RemoveId(identifier, ids, models, model, serie);
                }
            }

            _allIds.Remove(identifier);
        }

        /// <inheritdoc/>
        public void Update()
        {
            _idDictionary = new Dictionary<string, Dictionary<string, List<ProbeIdentifier>>>();
            _allIds = new Dictionary<ProbeIdentifier, string>();

            var series = InitializeSeries(RootPath);
            InitializeIds(series);
            // A serie folder whose files yield no identifier leaves an empty model dictionary;
            // dropping it keeps such folders out of GetSeries.
            RemoveEmptySeries();
        }

        public void Replace(T item)
        {
            Add(item, true);
        }

        public void Export(string toFolder)
        {
            DirectoryHelper.DirectoryCopy(RootPath, toFolder, true);
        }

        /// <summary>
        /// With overwrite the root folder is deleted and refilled from fromFolder; otherwise files
        /// are merged in through DirectoryCopyWithDuplicatedName. The rescan then picks up whatever
        /// ended up on disk.
        /// </summary>
        public void Import(string fromFolder, bool overwrite)
        {
            if (overwrite)
            {
                DirectoryHelper.DeleteDirectory(RootPath, true);
                DirectoryHelper.DirectoryCopy(fromFolder, RootPath, true);
            }
            else
            {
                DirectoryHelper.DirectoryCopyWithDuplicatedName(fromFolder, RootPath, true);
            }

            Update();
        }

        public IEnumerable<ProbeIdentifier> GetIdentifiers()
        {
            // Returns the live key collection of the flat map, not a copy.
            return _allIds.Keys;
        }

        /// <summary>
        /// Flattens every model list of the serie into a new list; an unknown serie gives an empty
        /// result.
        /// </summary>
        public IEnumerable<ProbeIdentifier> GetIdentifiers(string serie)
        {
            var model = new List<ProbeIdentifier>();
            if (_idDictionary.TryGetValue(serie, out var value))
            {
                foreach (var ids in value.Values)
                {
                    model.AddRange(ids);
                }
            }

            return model;
        }

        public bool TryGet(ProbeIdentifier identifier, out T item, out string error)
        {
            if (!_allIds.TryGetValue(identifier, out var filePath))
            {
                item = default(T);
                error = $"Item {identifier} does not exist.";
                return false;
            }

            return TryGetInternal(filePath, out item, out error);
        }

        /// <summary>
        /// A null path means the identifier is not indexed, so there is no file to delete.
        /// </summary>
        private void DeleteFile(ProbeIdentifier identifier)
        {
            var path = GetFilePath(identifier);
            if (path != null)
            {
                System.IO.File.Delete(path);
            }
        }

        /// <summary>
        /// Cascades upward: removing the last identifier of a model removes the model, and removing
        /// the last model removes the serie.
        /// </summary>
        private void RemoveId(ProbeIdentifier identifier, ICollection<ProbeIdentifier> ids,
            IDictionary<string, List<ProbeIdentifier>> models, string model, string serie)
        {
            ids.Remove(identifier);
            if (ids.Count == 0)
            {
                RemoveModel(models, model, serie);
            }
        }

        private void RemoveModel(IDictionary<string, List<ProbeIdentifier>> models, string model, string serie)
        {
            models.Remove(model);
            if (models.Count == 0)
            {
                _idDictionary.Remove(serie);
            }
        }

        protected string GetFilePath(ProbeIdentifier id)
        {
            return _allIds.TryGetValue(id, out var filePath) ? filePath : null;
        }


        /// <summary>
        /// Uses the transducer serie unless it is the empty string, then falls back to the wedge
        /// serie. A dual wedge file has an empty transducer part, so its serie comes from the
        /// wedge.
        /// </summary>
        private static string GetSerie(ProbeIdentifier id)
        {
            return id.TransducerIdentifier.Serie != string.Empty
                ? id.TransducerIdentifier.Serie
                : id.WedgeIdentifier.Serie;
        }

        private static string GetModel(ProbeIdentifier id)
        {
            return id.TransducerIdentifier.Model != string.Empty
                ? id.TransducerIdentifier.Model
                : id.WedgeIdentifier.Model;
        }

        /// <summary>
        /// Turns any exception from Read into its message. A null result gives "Name not found",
        /// and success leaves the error empty.
        /// </summary>
        private bool TryGetInternal(string filePath, out T item, out string error)
        {
            try
            {
                item = filePath != null ? _typeAccessor.Read(filePath) : null;
                error = item == null ? "Name not found" : string.Empty;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                item = null;
            }

            return item != null;
        }

        #region Initialization

        private static Dictionary<string, string> InitializeSeries(string directoryPath)
        {
            // Key is the folder name and value is the full folder path.
            return Directory.EnumerateDirectories(directoryPath).ToDictionary(Path.GetFileName);
        }

        private void InitializeIds(Dictionary<string, string> series)
        {
            foreach (var serie in series)
            {
                _idDictionary.Add(serie.Key, InitializeModels(serie));
            }
        }

        private Dictionary<string, List<ProbeIdentifier>> InitializeModels(KeyValuePair<string, string> serie)
        {
            var models = new Dictionary<string, List<ProbeIdentifier>>();
            // Path.GetExtension keeps the leading dot, and == compares ordinally, so ".XML" does
            // not match ".xml".
            var probeFiles = Directory.EnumerateFiles(serie.Value)
                .Where(filePath => _supportedExtensions.Any(extension => extension == Path.GetExtension(filePath)));
            foreach (var file in probeFiles)
            {
                InitializeProbeFile(file, models);
            }

            return models;
        }

        /// <summary>
        /// Files whose name does not parse are skipped without logging. A duplicate identifier
        /// makes _allIds.Add throw; the error is logged and the scan goes on, with the first path
        /// kept in the flat map and the identifier still added to the model list.
        /// </summary>
        private void InitializeProbeFile(string file, IDictionary<string, List<ProbeIdentifier>> models)
        {
            if (!TryGetIdentifierFromFile(file, out var id))
            {
                return;
            }

            var model = GetModel(id);
            if (!models.TryGetValue(model, out var ids))
            {
                ids = new List<ProbeIdentifier>();
                models.Add(model, ids);
            }

            ids.Add(id);

            try
            {
                _allIds.Add(id, file);
            }
            catch (Exception)
            {
                DiagnosticSingleton.Instance.Logger.LogError(
                    "Probe model : " + id.TransducerIdentifier.Model + " serie :" +
                    id.TransducerIdentifier.Serie + " could not be added.", "InitializeProbeFile");
            }
        }

        /// <summary>
        /// The name without extension must split on ';' into exactly five parts, even for dual
        /// files, whose identifier is then read from content. For example "S1;M1;W1;WM1;42" gives
        /// transducer S1/M1, wedge W1/WM1 and user identifier 42.
        /// </summary>
        private static bool TryGetIdentifierFromFile(string filePath, out ProbeIdentifier probeId)
        {
            probeId = default(ProbeIdentifier);
            if (filePath == null)
            {
                return false;
            }

            var name = Path.GetFileNameWithoutExtension(filePath);
            var extension = Path.GetExtension(filePath);
            var isWedgeDual = Extensions.IsDualWedgeExtension(extension);
            var isProbeDual = Extensions.IsDualProbeExtension(extension);
            var splitName = name.Split(';');

            if (splitName.Length != 5)
            {
                return false;
            }

            if (isProbeDual || isWedgeDual)
            {
                probeId = GetIdentifierFromDualFile_Deserialize(filePath);
                return true;
            }

            var transducerSerie = splitName[0];
            var transducerModel = splitName[1];
            var wedgeSerie = splitName[2];
            var wedgeModel = splitName[3];
            var id = splitName[4];

            // Conventional files are deserialized to tell dual-element from single-element probes.
            // IsUTProbeDual_Deserialize only deserializes probe-extension files, so conventional
            // wedge files are always SingleElement.
            if (extension == ConventionalProbe.Extension || extension == ConventionalWedge.Extension)
            {
                var configurationType = IsUTProbeDual_Deserialize(filePath)
                    ? ProbeConfigurationType.DualElement
                    : ProbeConfigurationType.SingleElement;
                probeId = new ProbeIdentifier(new ProbePartIdentifier(transducerSerie, transducerModel, false), new ProbePartIdentifier(wedgeSerie, wedgeModel, false), configurationType, id);
            }
            else
            {
                // For other extensions the configuration is decided by the extension alone, with
                // no deserialization.
                var configurationType = IsPhasedArrayProbeSingleMatrixFile(filePath)
                    ? ProbeConfigurationType.SingleMatrixArray
                    : ProbeConfigurationType.SingleLinearArray;
                probeId = new ProbeIdentifier(new ProbePartIdentifier(transducerSerie, transducerModel, false), new ProbePartIdentifier(wedgeSerie, wedgeModel, false), configurationType, id);
            }

            return true;
        }

        /// <summary>
        /// For a dual probe file, the transducer part comes from the pulsing transducer, the wedge
        /// part from the integrated wedge (empty strings when there is none) and the identifier
        /// from the serial number. Any other file is read as a dual wedge with an empty transducer
        /// part.
        /// </summary>
        private static ProbeIdentifier GetIdentifierFromDualFile_Deserialize(string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            var extension = Path.GetExtension(filePath);
            var isWedgeDual = Extensions.IsDualWedgeExtension(extension);
            if (Extensions.IsDualProbeExtension(extension))
            {
                var probe = PhasedArrayDualMatrixProbe.Deserialize(filePath);
                var configurationType = GetProbeConfigurationTypeFromDualProbe(probe);
                var pulsingTransducerIdentifier = new ProbePartIdentifier(probe.PulsingTransducer.Serie, probe.PulsingTransducer.Model, true);
                var wedgeIdentifier = new ProbePartIdentifier(probe.IntegratedWedge == null ? "" : probe.IntegratedWedge.Serie,
                    probe.IntegratedWedge == null ? "" : probe.IntegratedWedge.Model, isWedgeDual);
                var id = probe.PulsingTransducer.SerialNumber;
                return new ProbeIdentifier(pulsingTransducerIdentifier, wedgeIdentifier, configurationType, id);
            }

            var dualWedge = PhasedArrayDualWedge.Deserialize(filePath);
            var configuration = GetProbeConfigurationTypeFromDualWedge(dualWedge);
            var transducerIdentifier = new ProbePartIdentifier("", "", false);
            var wedgeTransducerIdentifier = new ProbePartIdentifier(dualWedge.Serie, dualWedge.Model, true);
            var serialNumber = dualWedge.SerialNumber;
            return new ProbeIdentifier(transducerIdentifier, wedgeTransducerIdentifier, configuration, serialNumber);
        }

        private static bool IsUTProbeDual_Deserialize(string filePath)
        {
            return Path.GetExtension(filePath) == ConventionalProbe.Extension && GetProbeConfigurationTypeFromUtProbe(
                ConventionalProbe.Deserialize(filePath)) == ProbeConfigurationType.DualElement;
        }

        private static bool IsPhasedArrayProbeSingleMatrixFile(string filePath)
        {
            return Path.GetExtension(filePath) == PhasedArraySingleMatrixProbe.Extension;
        }

        #endregion

        #region Helpers

        private static ProbeConfigurationType GetProbeConfigurationTypeFromDualWedge(PhasedArrayDualWedge wedge)
        {
            return GetProbeConfigurationTypeFromDualWedgeCategory(wedge.Category);
        }


        /// <summary>
        /// A probe without an integrated wedge is DualMatrixArray; otherwise the wedge category
        /// decides.
        /// </summary>
        private static ProbeConfigurationType GetProbeConfigurationTypeFromDualProbe(PhasedArrayDualMatrixProbe probe)
        {
            return probe.IntegratedWedge != null
                ? GetProbeConfigurationTypeFromDualWedgeCategory(probe.IntegratedWedge.Category)
                : ProbeConfigurationType.DualMatrixArray;
        }

        private static ProbeConfigurationType GetProbeConfigurationTypeFromUtProbe(ConventionalProbe probe)
        {
            return probe.ProbeType != ConventionalProbeType.Dual
                ? ProbeConfigurationType.SingleElement
                : ProbeConfigurationType.DualElement;
        }

        /// <summary>
        /// ZeroDegree maps to DualLinearCorrosion, and every other category maps to
        /// DualMatrixArray.
        /// </summary>
        private static ProbeConfigurationType GetProbeConfigurationTypeFromDualWedgeCategory(
            DualMatrixWedgeCategory dualWedgeCategory)
        {
            switch (dualWedgeCategory)
            {
                case DualMatrixWedgeCategory.ZeroDegree:
                    return ProbeConfigurationType.DualLinearCorrosion;
                default:
                    return ProbeConfigurationType.DualMatrixArray;
            }
        }

        /// <summary>
        /// Builds the same five-part ';' layout that TryGetIdentifierFromFile parses, so written
        /// files are found again by the next scan. Characters invalid in file names throw instead
        /// of producing a bad path.
        /// </summary>
        private static string BuildFileName(ProbeIdentifier id)
        {
            var name = id.TransducerIdentifier.Serie + ";" +
                       id.TransducerIdentifier.Model + ";" +
                       id.WedgeIdentifier.Serie + ";" +
                       id.WedgeIdentifier.Model + ";" +
                       id.UserDefinedIdentifier;
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new InvalidOperationException("Probe Name is invalid.");
            }

            return name;
        }

        private string BuildFilePath(string serie, string fileName, string fileExtension)
        {
            return Path.Combine(RootPath, serie, fileName + fileExtension);
        }

        private string BuildFilePath(ProbeIdentifier id)
        {
            var serie = GetSerie(id);
            var fileName = BuildFileName(id);
            var fileExtension = GetFileExtension(id);
            return BuildFilePath(serie, fileName, fileExtension);
        }

        /// <summary>
        /// Dual configurations use the extension at _dualExtensionIndex; all others use the first
        /// supported extension.
        /// </summary>
        private string GetFileExtension(ProbeIdentifier id)
        {
            return id.ProbeConfigurationType.IsDual()
                ? _supportedExtensions[_dualExtensionIndex]
                : _supportedExtensions.First();
        }

        private void RemoveEmptySeries()
        {
            // ToList takes the keys before any removal, so the dictionary is not modified while it
            // is enumerated.
            foreach (var serie in _idDictionary.Where(seriePair => seriePair.Value.Count == 0)
                .Select(seriePair => seriePair.Key)
                .ToList())
            {
                _idDictionary.Remove(serie);
            }
        }
        #endregion


        #region Copy/Collect

        /// <summary>
        /// The _allIds indexer throws for an unknown identifier; that, like any read failure, is
        /// caught and reported as false.
        /// </summary>
        private bool TryReadProbe(out T probe, ProbeIdentifier probeId)
        {
            try
            {
                probe = _typeAccessor.Read(_allIds[probeId]);
            }
            catch (Exception)
            {
                probe = null;
                return false;
            }

            return true;
        }
        #endregion
    }
}
