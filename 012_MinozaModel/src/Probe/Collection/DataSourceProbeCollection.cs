/*
 * Presents the probes and wedges stored in an IProbeDataSource as a keyed IProbeData collection
 * over four repositories: conventional and phased-array, each with a transducer store and a wedge
 * store. Reads go through a cache. On a miss, the key's configuration type and key type pick a
 * repository, and an adapter is built around a getter that fetches the stored probe only when the
 * adapter calls it. Writes require a ProbeAdapter, turn it back into a stored probe and check its
 * serial number against the key. They keep the cache, the lazily loaded key set and the store in
 * step and raise CollectionChanged. Write rights combine constructor flags with an optional
 * observable state set through SetStateReadOnly.
 */
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Foundation;
using Minoza.Model.Diagnostic;
using Minoza.Model.Probe.Conventional;
using Minoza.Model.Probe.Conventional.Wedge;
using Minoza.Model.Probe.PhasedArray;
using Minoza.Model.Probe.PhasedArray.Wedge;
using Minoza.Model.Probe.Persistence;
using Minoza.Model.Tool;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net.Value;

namespace Minoza.Model.Probe.Collection
{
    /// <summary>
    /// CollectionChanged events carry lists of ProbeKey values, not IProbeData, so listeners must
    /// read the probes back through the indexer.
    /// </summary>
    internal class DataSourceProbeCollection : IProbeCollection, INotifyCollectionChanged
    {
        private readonly IProbeDataSource _probeDataSource;
        private readonly IConventionalEquipmentBuilderFactory _conventionalEquipmentBuilderFactory;
        private readonly IPhasedArrayEquipmentBuilderFactory _phasedArrayEquipmentBuilderFactory;
        /// <summary>
        /// Holds adapters built on first read and entries handed in by callers; InternalRemove
        /// drops single entries and Refresh clears it.
        /// </summary>
        private readonly Dictionary<ProbeKey, IProbeData> _probeCache;

        private readonly bool _canImport;
        private readonly bool _canUpdate;
        private readonly bool _isReadOnly;

        /// <summary>
        /// Used only as the bound passed to GetWithElementCountLessThan when listing keys; reading
        /// a phased-array transducer by key does not check it.
        /// </summary>
        private readonly int _maxElementQuantity;

        /// <summary>
        /// Null until Keys is first read; writers update it only once it is loaded, otherwise the
        /// next read of Keys rebuilds it from the store.
        /// </summary>
        private HashSet<ProbeKey> _keys;

        /// <summary>
        /// Null means no state lock, so IsReadOnlyBecauseOfState is false.
        /// </summary>
        private IObservableValue<bool> _stateReadOnly = null;

        /// <summary>
        /// Not combined with the state lock, unlike the import, update and read-only flags below.
        /// </summary>
        public bool CanExport { get; }
        public bool CanImport => _canImport && !IsReadOnlyBecauseOfState;
        public bool CanUpdate => _canUpdate && !IsReadOnlyBecauseOfState;
        public bool IsReadOnly => _isReadOnly || IsReadOnlyBecauseOfState;
        /// <summary>
        /// The observable's Value is read on every query, so a change in that state applies to the
        /// next check without any call on this collection.
        /// </summary>
        public bool IsReadOnlyBecauseOfState => _stateReadOnly != null && _stateReadOnly.Value;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// First access enumerates all four repositories; later accesses reuse the set until
        /// Refresh rebuilds it.
        /// </summary>
        public IReadOnlyCollection<ProbeKey> Keys => _keys ?? (_keys = GetKeysFromDataSource());

        public IProbeData this[ProbeKey probeKey]
        {
            // Uses the throwing path, so an absent key ends in KeyNotFoundException rather than
            // null.
            get { return InternalGetProbe(probeKey); }
            set
            {
                // The read-only check runs before the key check, so a read-only collection throws
                // InvalidOperationException even for a mismatched key.
                ValidateReadonlyStatus();

                if (probeKey != value.ProbeKey)
                {
                    throw new ArgumentException("Key does not match probe's key.");
                }
                // Replaces when the key is already known and adds otherwise; see InternalReplace
                // for which event each case raises.
                InternalReplace(value);
            }
        }

        /// <summary>
        /// Reading Count loads the key set from the store if it is not loaded yet.
        /// </summary>
        public int Count => Keys.Count;

        /// <summary>
        /// Passing null for both filters gathers series from all four repositories.
        /// </summary>
        public IReadOnlyCollection<string> Series => GetSeriesFromDataSource(null, null);

        /// <summary>
        /// isReadOnly defaults to true, so Add, Remove and the indexer setter throw unless a caller
        /// passes false. Nothing is read from the store here.
        /// </summary>
        public DataSourceProbeCollection(IProbeDataSource source, IConventionalEquipmentBuilderFactory conventionalEquipmentBuilderFactory, IPhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory, int maxElementQuantity, bool canExport, bool canImport, bool canUpdate, bool isReadOnly = true)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (conventionalEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(conventionalEquipmentBuilderFactory));
            }
            if (phasedArrayEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(phasedArrayEquipmentBuilderFactory));
            }

            _probeDataSource = source;
            _conventionalEquipmentBuilderFactory = conventionalEquipmentBuilderFactory;
            _phasedArrayEquipmentBuilderFactory = phasedArrayEquipmentBuilderFactory;
            _probeCache = new Dictionary<ProbeKey, IProbeData>();
            _maxElementQuantity = maxElementQuantity;

            CanExport = canExport;
            _canImport = canImport;
            _canUpdate = canUpdate;
            _isReadOnly = isReadOnly;
        }

        /// <summary>
        /// Uses the non-throwing read, so an absent key gives false. Any other exception, such as
        /// an unsupported configuration type, is logged and also gives false with a null result.
        /// </summary>
        public bool TryGetValue(ProbeKey probeKey, out IProbeData probeData)
        {
            try
            {
                probeData = InternalGetProbe(probeKey, false);
                return probeData != null;
            }
            catch (Exception ex)
            {
                DiagnosticSingleton.Instance.Logger.LogError(ex.Message, nameof(TryGetValue));
                probeData = null;
                return false;
            }
        }

        public IReadOnlyCollection<ProbeKey> GetKeys(string serie)
        {
            return GetKeysFromDataSource(serie);
        }

        /// <summary>
        /// The uniqueness test builds a full key from the given parts plus each proposed identifier
        /// and accepts it only when Keys does not contain it; only the user-defined identifier
        /// varies between tries.
        /// </summary>
        public ProbeKey GenerateUniqueKey(ProbeKeyType probeKeyType, string serie, string model, string integratedWedgeSerie, string integratedWedgeModel, ProbeConfigurationType probeConfigurationType)
        {
            var uniqueUserDefinedId = UniqueNameGenerator.MakeUnique("", SeparatorType.None, proposedUserDefinedId => ValidateNameUnicity(probeKeyType, serie, model, proposedUserDefinedId, integratedWedgeSerie, integratedWedgeModel, probeConfigurationType), "");

            return new ProbeKey(probeKeyType, serie, model, uniqueUserDefinedId, integratedWedgeSerie, integratedWedgeModel, probeConfigurationType);
        }

        /// <summary>
        /// Checks the loaded key set, not the store. A key left out of that set, for example an
        /// unknown conventional key, can still be read through the indexer.
        /// </summary>
        public bool ContainsKey(ProbeKey key)
        {
            return Keys.Contains(key);
        }

        public void Add(IProbeData probeData)
        {
            // The key is validated before the read-only check, so an invalid key throws
            // ArgumentException even on a read-only collection.
            if (!ProbeFactory.IsProbeKeyValid(probeData.ProbeKey))
            {
                throw new ArgumentException("Invalid probe key");
            }

            ValidateReadonlyStatus();

            InternalAdd(probeData);
        }

        public bool Remove(ProbeKey probeKey)
        {
            // Throws on a read-only collection even when the key is absent, because the check
            // precedes the lookup.
            ValidateReadonlyStatus();

            return InternalRemove(probeKey);
        }

        public bool ContainsValue(IProbeData value)
        {
            // Compares by reference with the instance the indexer returns. A cache miss there
            // builds a new adapter, so an equal but separate IProbeData gives false.
            return ContainsKey(value.ProbeKey) && ReferenceEquals(value, this[value.ProbeKey]);
        }

        /// <summary>
        /// The store takes the entry first, so an entry it refuses is never cached. overwrite is
        /// passed on to the store.
        /// </summary>
        internal void InternalAdd(IProbeData probeData, bool overwrite = false)
        {
            AddProbeToDataSource(probeData.ProbeKey, probeData, overwrite);
            // Dictionary.Add throws ArgumentException when the key is already cached; at that
            // point the store has already taken the entry.
            _probeCache.Add(probeData.ProbeKey, probeData);
            AddKey(probeData.ProbeKey);
        }

        /// <summary>
        /// Returns false without touching the store when the key is not in Keys.
        /// </summary>
        internal bool InternalRemove(ProbeKey probeKey)
        {
            if (!ContainsKey(probeKey))
            {
                return false;
            }

            // Cache and key set drop the entry before the store is called. If the store throws,
            // both are already without the key.
            _probeCache.Remove(probeKey);
            _keys?.Remove(probeKey);

            // RemoveProbeFromDataSource returns true whenever it does not throw, so the Remove
            // event fires on every completed removal.
            if (RemoveProbeFromDataSource(probeKey))
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<ProbeKey> { probeKey }));
                return true;
            }

            return false;
        }

        internal void InternalReplace(IProbeData probeData)
        {
            // Decided from Keys before any change, so it picks the event raised at the end.
            var isOverwrite = ContainsKey(probeData.ProbeKey);

            if (isOverwrite)
            {
                // The old stored entry goes first because AddProbeToDataSource runs below with
                // overwrite left false.
                RemoveProbeFromDataSource(probeData.ProbeKey);
            }

            // The indexer assignment replaces any cached adapter, unlike the Add used by
            // InternalAdd.
            _probeCache[probeData.ProbeKey] = probeData;

            AddProbeToDataSource(probeData.ProbeKey, probeData);

            if (isOverwrite)
            {
                // Old and new item lists both hold the same key, since a replace keeps the key and
                // only swaps the probe behind it.
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new List<ProbeKey> { probeData.ProbeKey }, new List<ProbeKey> { probeData.ProbeKey }));
            }
            else
            {
                // AddKey raises the Add event for a key that was not present.
                AddKey(probeData.ProbeKey);
            }
        }

        /// <summary>
        /// A null argument turns the state lock off again; the observable is kept and queried on
        /// each check.
        /// </summary>
        internal void SetStateReadOnly(IObservableValue<bool> isReadOnly)
        {
            _stateReadOnly = isReadOnly;
        }

        /// <summary>
        /// Guards the indexer setter, Add and Remove; Import and Update check CanImport and
        /// CanUpdate instead.
        /// </summary>
        private void ValidateReadonlyStatus()
        {
            if (IsReadOnly)
            {
                throw new InvalidOperationException("Collection is readonly");
            }
        }

        /// <summary>
        /// Conventional identifiers that map to an unknown key are dropped. Phased-array
        /// transducers are limited to those whose elements fit in _maxElementQuantity. A null
        /// serie means all series.
        /// </summary>
        private HashSet<ProbeKey> GetKeysFromDataSource(string serie = null)
        {
            // A HashSet, so a key returned by more than one repository appears once.
            HashSet<ProbeKey> keys = new HashSet<ProbeKey>();

            foreach (ProbeKey probeKey in GetKeysFromDataSource(_probeDataSource.Conventional.TransducerRepository, ProbeKeyExtractor.ConventionalProbeIdentifierToProbeKey, serie))
            {
                if (!probeKey.IsUnknown())
                {
                    keys.Add(probeKey);
                }
            }

            foreach (ProbeKey probeKey in GetKeysFromDataSource(_probeDataSource.Conventional.WedgeRepository, ProbeKeyExtractor.ConventionalProbeIdentifierToProbeKey, serie))
            {
                if (!probeKey.IsUnknown())
                {
                    keys.Add(probeKey);
                }
            }

            // Phased-array keys come straight from the repository's filtered query and, unlike the
            // conventional ones, are not checked with IsUnknown.
            foreach (ProbeKey probeKey in _probeDataSource.PhasedArray.TransducerRepository.GetWithElementCountLessThan(_maxElementQuantity, serie).Select(ProbeKeyExtractor.PhasedArrayProbeIdentifierToProbeKey))
            {
                keys.Add(probeKey);
            }

            foreach (ProbeKey probeKey in GetKeysFromDataSource(_probeDataSource.PhasedArray.WedgeRepository, ProbeKeyExtractor.PhasedArrayProbeIdentifierToProbeKey, serie))
            {
                keys.Add(probeKey);
            }

            return keys;
        }

        public IReadOnlyCollection<string> GetSeries(ProbeKeyType? probeType, ProbeConfigurationType? probeConfigurationType)
        {
            return GetSeriesFromDataSource(probeType, probeConfigurationType);
        }

        /// <summary>
        /// A null filter widens to both choices on that axis. For example, probeType Wedge with a
        /// null configuration type reads the conventional and phased-array wedge repositories only.
        /// </summary>
        private HashSet<string> GetSeriesFromDataSource(ProbeKeyType? probeType, ProbeConfigurationType? probeConfigurationType)
        {
            HashSet<string> series = new HashSet<string>();

            // Both flags default to true when no configuration type is given; the extension
            // methods decide each flag otherwise.
            var isConventional = !probeConfigurationType.HasValue || probeConfigurationType.Value.IsConventional();
            var isPhasedArray = !probeConfigurationType.HasValue || probeConfigurationType.Value.IsPhasedArray();

            // Any ProbeKeyType other than Probe or Wedge clears both flags, so no repository is
            // read and the set is empty.
            var isTransducer = !probeType.HasValue || probeType.Value == ProbeKeyType.Probe;
            var isWedge = !probeType.HasValue || probeType.Value == ProbeKeyType.Wedge;

            if (isConventional && isTransducer)
            {
                foreach (string serie in _probeDataSource.Conventional.TransducerRepository.GetSeries())
                {
                    series.Add(serie);
                }
            }

            if (isConventional && isWedge)
            {
                foreach (string serie in _probeDataSource.Conventional.WedgeRepository.GetSeries())
                {
                    series.Add(serie);
                }
            }

            if (isPhasedArray && isTransducer)
            {
                foreach (string serie in _probeDataSource.PhasedArray.TransducerRepository.GetSeries())
                {
                    series.Add(serie);
                }
            }

            if (isPhasedArray && isWedge)
            {
                foreach (string serie in _probeDataSource.PhasedArray.WedgeRepository.GetSeries())
                {
                    series.Add(serie);
                }
            }

            return series;
        }

        private static IEnumerable<ProbeKey> GetKeysFromDataSource<T>(IProbeSource<T> dataSource, Func<ProbeIdentifier, ProbeKey> toProbeKey, string serie = null)
        {
            // A null serie lists every identifier; otherwise the repository filters by that serie.
            // Each identifier is mapped through toProbeKey lazily as the caller enumerates.
            return serie != null ? dataSource.GetIdentifiers(serie).Select(toProbeKey) : dataSource.GetIdentifiers().Select(toProbeKey);
        }

        /// <summary>
        /// Only non-null results are cached, so a key missing under throwIfNotFound false is looked
        /// up in the store again on the next call.
        /// </summary>
        internal IProbeData InternalGetProbe(ProbeKey probeKey, bool throwIfNotFound = true)
        {
            if (!_probeCache.TryGetValue(probeKey, out IProbeData probeData))
            {
                probeData = GetProbeFromDataSource(probeKey, throwIfNotFound);
                if (probeData != null)
                {
                    _probeCache.Add(probeKey, probeData);
                }
            }

            return probeData;
        }

        private IProbeData GetProbeFromDataSource(ProbeKey probeKey, bool throwIfNotFound)
        {
            // Dispatch is by configuration type first, then by key type. Any pair not listed
            // throws ArgumentOutOfRangeException, even when throwIfNotFound is false.
            switch (probeKey.ProbeConfigurationType)
            {
                case ProbeConfigurationType.SingleLinearArray:
                case ProbeConfigurationType.SingleMatrixArray:
                    switch (probeKey.ProbeKeyType)
                    {
                        case ProbeKeyType.Probe:
                            return GetProbeFromDataSource(probeKey, _probeDataSource.PhasedArray.TransducerRepository, PhasedArrayProbeToProbeData, throwIfNotFound);
                        case ProbeKeyType.Wedge:
                            // Single phased-array configurations wrap wedges in the single-wedge
                            // adapter; the dual branch below uses the dual-wedge adapter instead.
                            return GetProbeFromDataSource(probeKey, _probeDataSource.PhasedArray.WedgeRepository, PhasedArrayWedgeToProbeData, throwIfNotFound);
                        default:
                            throw new ArgumentOutOfRangeException(nameof(probeKey));
                    }

                // Transducers here share the single branch's adapter; only the wedge adapter
                // differs.
                case ProbeConfigurationType.DualLinearArray:
                case ProbeConfigurationType.DualLinearCorrosion:
                case ProbeConfigurationType.DualMatrixArray:
                    switch (probeKey.ProbeKeyType)
                    {
                        case ProbeKeyType.Probe:
                            return GetProbeFromDataSource(probeKey, _probeDataSource.PhasedArray.TransducerRepository, PhasedArrayProbeToProbeData, throwIfNotFound);
                        case ProbeKeyType.Wedge:
                            return GetProbeFromDataSource(probeKey, _probeDataSource.PhasedArray.WedgeRepository, PhasedArrayDualWedgeToProbeData, throwIfNotFound);
                        default:
                            throw new ArgumentOutOfRangeException(nameof(probeKey));
                    }

                // Both conventional configurations read from the conventional repositories with
                // the same two adapters.
                case ProbeConfigurationType.SingleElement:
                case ProbeConfigurationType.DualElement:
                    switch (probeKey.ProbeKeyType)
                    {
                        case ProbeKeyType.Probe:
                            return GetProbeFromDataSource(probeKey, _probeDataSource.Conventional.TransducerRepository, ConventionalProbeToProbeData, throwIfNotFound);
                        case ProbeKeyType.Wedge:
                            return GetProbeFromDataSource(probeKey, _probeDataSource.Conventional.WedgeRepository, ConventionalWedgeToProbeData, throwIfNotFound);
                        default:
                            throw new ArgumentOutOfRangeException(nameof(probeKey));
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(probeKey));
            }
        }

        private IProbeData ConventionalProbeToProbeData(ProbeKey probeKey, Func<ConventionalProbe> probeGetter)
        {
            // The adapter receives the getter rather than a probe, so each call of the getter
            // reads the store again through TryGet.
            return new SingleElementProbeAdapter(_conventionalEquipmentBuilderFactory, probeGetter, probeKey, true, null, false, Units.Instance.CurrentUnitSystem.Value);
        }

        private IProbeData ConventionalWedgeToProbeData(ProbeKey probeKey, Func<ConventionalProbe> probeGetter)
        {
            // The wedge adapter reads the Wedge member of the stored conventional probe each time
            // its getter runs.
            return new SingleElementWedgeAdapter(_conventionalEquipmentBuilderFactory, () => probeGetter().Wedge, probeKey, true, null);
        }

        private IProbeData PhasedArrayProbeToProbeData(ProbeKey probeKey, Func<PhasedArrayProbe> probeGetter)
        {
            // The current unit system is read once, when the adapter is created, and passed in as
            // a value.
            return new MultiElementProbeAdapter(_phasedArrayEquipmentBuilderFactory, probeGetter, probeKey, true, null, Units.Instance.CurrentUnitSystem.Value);
        }

        private IProbeData PhasedArrayWedgeToProbeData(ProbeKey probeKey, Func<PhasedArrayProbe> probeGetter)
        {
            return new MultiElementWedgeAdapter(_phasedArrayEquipmentBuilderFactory, probeGetter, probeKey, true, null, Units.Instance.CurrentUnitSystem.Value);
        }

        private IProbeData PhasedArrayDualWedgeToProbeData(ProbeKey probeKey, Func<PhasedArrayProbe> probeGetter)
        {
            return new MultiElementDualWedgeAdapter(_phasedArrayEquipmentBuilderFactory, probeGetter, probeKey, true, null, Units.Instance.CurrentUnitSystem.Value);
        }

        /// <summary>
        /// Throws KeyNotFoundException carrying the store's reason when TryGet fails, for instance
        /// when the entry was removed after the adapter was built.
        /// </summary>
        private static T GetProbeFromDataSource<T>(ProbeIdentifier probeId, IProbeSource<T> dataSource)
        {
            if (!dataSource.TryGet(probeId, out T probe, out string friendlyReason))
            {
                throw new KeyNotFoundException(friendlyReason);
            }
            return probe;
        }

        private static IProbeData GetProbeFromDataSource<T>(ProbeKey probeKey, IProbeSource<T> dataSource, Func<ProbeKey, Func<T>, IProbeData> toProbeData, bool throwIfNotFound)
        {
            // The key is turned into the identifier the repository uses; the same conversion is
            // used for removal.
            var probeId = ProbeIdentifierExtractor.GetIdentifier(probeKey);

            // Presence is checked up front, so a missing key is reported here and not later inside
            // the adapter.
            if (!dataSource.Contains(probeId))
            {
                if (throwIfNotFound)
                {
                    throw new KeyNotFoundException("Key was not found in collection.");
                }
                return null;
            }

            // The closure captures the identifier and repository, so the stored probe is fetched
            // only when the adapter calls the getter.
            return toProbeData(probeKey, () => GetProbeFromDataSource(probeId, dataSource));
        }

        private bool ValidateNameUnicity(ProbeKeyType probeKeyType, string serie, string model, string userDefinedId, string integratedWedgeSerie, string integratedWedgeModel, ProbeConfigurationType probeConfigurationType)
        {
            ProbeKey uniqueProbeKey = new ProbeKey(probeKeyType, serie, model, userDefinedId, integratedWedgeSerie, integratedWedgeModel, probeConfigurationType);

            // True means the proposed identifier is free in the current key set.
            return !ContainsKey(uniqueProbeKey);
        }

        private bool RemoveProbeFromDataSource(ProbeKey probeKey)
        {
            // All five phased-array configurations share one branch here, while reads split single
            // from dual wedges only to choose the adapter.
            switch (probeKey.ProbeConfigurationType)
            {
                case ProbeConfigurationType.SingleLinearArray:
                case ProbeConfigurationType.SingleMatrixArray:
                case ProbeConfigurationType.DualLinearArray:
                case ProbeConfigurationType.DualLinearCorrosion:
                case ProbeConfigurationType.DualMatrixArray:
                    switch (probeKey.ProbeKeyType)
                    {
                        case ProbeKeyType.Probe:
                            _probeDataSource.PhasedArray.TransducerRepository.Remove(ProbeIdentifierExtractor.GetIdentifier(probeKey));
                            break;
                        case ProbeKeyType.Wedge:
                            _probeDataSource.PhasedArray.WedgeRepository.Remove(ProbeIdentifierExtractor.GetIdentifier(probeKey));
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(probeKey));
                    }

                    break;
                case ProbeConfigurationType.SingleElement:
                case ProbeConfigurationType.DualElement:
                    switch (probeKey.ProbeKeyType)
                    {
                        case ProbeKeyType.Probe:
                            _probeDataSource.Conventional.TransducerRepository.Remove(ProbeIdentifierExtractor.GetIdentifier(probeKey));
                            break;
                        case ProbeKeyType.Wedge:
                            _probeDataSource.Conventional.WedgeRepository.Remove(ProbeIdentifierExtractor.GetIdentifier(probeKey));
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(probeKey));
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(probeKey));
            }

            // Reached whenever no branch throws, so callers cannot tell from the result whether
            // the store held the entry.
            return true;
        }

        private void AddProbeToDataSource(ProbeKey probeKey, IProbeData probeData, bool overwrite = false)
        {
            // Only ProbeAdapter instances can be stored because the Build methods used below live
            // on that type; any other IProbeData throws.
            if (!(probeData is ProbeAdapter probe))
            {
                throw new ArgumentException("Invalid IProbeData");
            }

            // Element type selects conventional or phased-array storage; within each, a null
            // transducer part means the entry is a wedge.
            switch (probe.ElementType.Value)
            {
                case ProbeElementType.SingleElement:
                    if (probe.SingleElementPulser != null)
                    {
                        // The key's user-defined identifier must equal the serial number. For
                        // example, a key with identifier A1 and a pulser serial A2 throws before
                        // the store is touched.
                        if (probeKey.UserDefinedIdentifier != probe.SingleElementPulser.SerialNumber.Value)
                        {
                            throw new ArgumentException($"Serial number mismatch {probeKey.UserDefinedIdentifier} != {probe.SingleElementPulser.SerialNumber.Value}");
                        }
                        ConventionalProbe conventionalProbe = probe.BuildConventionalProbe();
                        // Conventional repositories are always given false for overwrite; only the
                        // phased-array branch passes the caller's value on.
                        _probeDataSource.Conventional.TransducerRepository.Add(conventionalProbe, false);
                    }
                    else
                    {
                        if (probeKey.UserDefinedIdentifier != probe.SingleElementWedge.SerialNumber.Value)
                        {
                            throw new ArgumentException($"Serial number mismatch {probeKey.UserDefinedIdentifier} != {probe.SingleElementWedge.SerialNumber.Value}");
                        }
                        ConventionalProbe conventionalProbeWedge = probe.BuildConventionalProbe();
                        _probeDataSource.Conventional.WedgeRepository.Add(conventionalProbeWedge, false);
                    }

                    break;
                case ProbeElementType.MultiElements:
                    if (probe.MultiElementTransducer != null)
                    {
                        if (probeKey.UserDefinedIdentifier != probe.MultiElementTransducer.SerialNumber.Value)
                        {
                            throw new ArgumentException($"Serial number mismatch {probeKey.UserDefinedIdentifier} != {probe.MultiElementTransducer.SerialNumber.Value}");
                        }
                        PhasedArrayProbe phasedArrayProbe = probe.BuildPhasedArrayProbe();
                        _probeDataSource.PhasedArray.TransducerRepository.Add(phasedArrayProbe, overwrite);
                    }
                    else
                    {
                        // The single wedge's serial number is used when present, otherwise the
                        // dual wedge's.
                        string wedgeSerialNumber = probe.MultiElementWedge != null ? probe.MultiElementWedge.SerialNumber.Value : probe.MultiElementDualWedge.SerialNumber.Value;
                        if (probeKey.UserDefinedIdentifier != wedgeSerialNumber)
                        {
                            throw new ArgumentException($"Serial number mismatch {probeKey.UserDefinedIdentifier} != {wedgeSerialNumber}");
                        }
                        PhasedArrayProbe phasedArrayProbe = probe.BuildPhasedArrayProbe();
                        _probeDataSource.PhasedArray.WedgeRepository.Add(phasedArrayProbe, overwrite);
                    }
                    break;
                default:
                    throw new NotImplementedException("Invalid element type");
            }
        }

        private void AddKey(ProbeKey probeKey)
        {
            // The key set is updated only when loaded, but the Add event is raised either way.
            _keys?.Add(probeKey);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<ProbeKey> { probeKey }));
        }

        public void Import(IEnumerable<IProbeData> newProbes)
        {
            if (!CanImport)
            {
                throw new InvalidOperationException("Import is not available on this collection");
            }

            if (newProbes == null)
            {
                throw new ArgumentNullException(nameof(newProbes));
            }

            var addedProbeKeys = new List<ProbeKey>();

            // Every key is checked before any change, so a duplicate throws and leaves cache, key
            // set and store unchanged. The input is enumerated twice.
            foreach (IProbeData newProbe in newProbes)
            {
                if (ContainsKey(newProbe.ProbeKey))
                {
                    throw new ArgumentException("Element, already exist in collection.", nameof(newProbes));
                }
            }
            foreach (IProbeData newProbe in newProbes)
            {
                addedProbeKeys.Add(newProbe.ProbeKey);
                // Here the cache takes the entry before the store; a store failure stops the loop
                // with the earlier entries already stored and no event raised.
                _probeCache.Add(newProbe.ProbeKey, newProbe);
                AddProbeToDataSource(newProbe.ProbeKey, newProbe);
                _keys?.Add(newProbe.ProbeKey);
            }

            // One Add event lists all imported keys; with an empty input it fires with an empty
            // list.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, addedProbeKeys));
        }

        public void Update(IEnumerable<IProbeData> newProbes)
        {
            if (!CanUpdate)
            {
                throw new InvalidOperationException("Update is not available on this collection");
            }

            if (newProbes == null)
            {
                throw new ArgumentNullException(nameof(newProbes));
            }

            var addedItems = new List<ProbeKey>();
            var removedItems = new List<ProbeKey>();

            // Unlike Import there is no prior pass; each probe is handled in turn, so an exception
            // leaves earlier probes already written.
            foreach (var newProbe in newProbes)
            {
                if (ContainsKey(newProbe.ProbeKey))
                {
                    // Only keys already present go into the removed list. For example, updating
                    // existing K1 and new K2 gives added items K1 and K2 and removed items K1.
                    removedItems.Add(newProbe.ProbeKey);
                    RemoveProbeFromDataSource(newProbe.ProbeKey);
                }

                addedItems.Add(newProbe.ProbeKey);

                // The indexer assignment lets an existing cached adapter be replaced without the
                // duplicate error Add would raise.
                _probeCache[newProbe.ProbeKey] = newProbe;

                AddProbeToDataSource(newProbe.ProbeKey, newProbe);
                _keys?.Add(newProbe.ProbeKey);
            }

            // A single Replace event covers the whole batch, including keys that were new.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, addedItems, removedItems));
        }

        public IEnumerable<IProbeData> Export(IEnumerable<ProbeKey> probeKeys)
        {
            if (!CanExport)
            {
                throw new InvalidOperationException("Export is not available on this collection");
            }

            if (probeKeys == null)
            {
                throw new ArgumentNullException(nameof(probeKeys));
            }

            var list = new List<IProbeData>();

            // All keys are validated first, so one unknown key throws before any probe is loaded.
            foreach (ProbeKey probeKey in probeKeys)
            {
                if (!ContainsKey(probeKey))
                {
                    throw new ArgumentException("Probe Key, does not exist in collection.");
                }
            }

            foreach (ProbeKey probeKey in probeKeys)
            {
                // Loading through InternalGetProbe also caches each exported adapter. The list
                // keeps the input order and any duplicate keys.
                list.Add(InternalGetProbe(probeKey));
            }

            return list;
        }

        public void Refresh()
        {
            // The store updates before the cache is cleared, so the rebuilt key set and later
            // reads see its new content.
            _probeDataSource.Update();

            _probeCache.Clear();
            // Keys are reloaded eagerly here, unlike the lazy first load through Keys.
            _keys = GetKeysFromDataSource();

            // Reset tells listeners to re-read everything, since no item list is given.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
