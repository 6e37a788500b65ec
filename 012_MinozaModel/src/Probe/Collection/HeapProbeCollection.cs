/*
 * Stores probe data in memory in a two-level dictionary, first by serie and then by full probe
 * key, so every lookup goes through the serie bucket before the key. The public mutators (indexer
 * setter, Add, Remove) first check the read-only flag. They then hand off to the internal add,
 * replace and remove helpers, which keep the buckets consistent and raise CollectionChanged with
 * probe keys as the items. A bucket is dropped once it is emptied, so Series lists only series
 * that hold at least one probe. Import, Update and Export always throw, which matches the three
 * capability flags being false.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Minoza.Foundation;
using Minoza.Model.Diagnostic;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Probe.Collection
    {
    internal class HeapProbeCollection : IProbeCollection
        {
        /// <summary>
        /// The outer key is ProbeKey.Serie and the inner key is the full ProbeKey, so a probe whose
        /// serie is "A" is stored at _probes["A"][key].
        /// </summary>
        private readonly Dictionary<string, Dictionary<ProbeKey, IProbeData>> _probes;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public HeapProbeCollection( bool isReadOnly )
            {
            CanUpdate = false;
            CanExport = false;
            CanImport = false;
            IsReadOnly = isReadOnly;
            _probes = new Dictionary<string, Dictionary<ProbeKey, IProbeData>>();
            }

        public IProbeData this[ProbeKey key]
            {
            // Throws KeyNotFoundException from the outer dictionary when the serie is unknown, or
            // from the inner one when only the key is missing.
            get { return _probes[key.Serie][key]; }
            set
                {
                ValidateReadOnly();

                // The key must equal the probe's own key, so an entry can never be filed under a
                // key that differs from its ProbeKey.
                if( key != value.ProbeKey )
                    {
                    throw new ArgumentException( "Key does not match probe's key." );
                    }

                // Replaces an existing entry, or adds one when none exists, so the setter also
                // works as an insert.
                InternalReplace( value );
                }
            }

        public bool CanExport { get; }
        public bool CanImport { get; }
        public bool CanUpdate { get; }
        /// <summary>
        /// Recomputed on every read by summing the bucket sizes; two series holding 3 and 2 probes
        /// give 5.
        /// </summary>
        public int Count => _probes.Values.Sum( probeCollection => probeCollection.Count );
        public bool IsReadOnly { get; }
        /// <summary>
        /// Builds a new list on every read.
        /// </summary>
        public IReadOnlyCollection<ProbeKey> Keys => GetKeys();
        public IReadOnlyCollection<string> Series => _probes.Keys;

        public void Add( IProbeData probeData )
            {
            ValidateReadOnly();
            // An entry that already has the same key is overwritten instead of causing an
            // exception.
            InternalAdd( probeData );
            }

        public bool ContainsKey( ProbeKey probeKey )
            {
            if( !_probes.ContainsKey( probeKey.Serie ) )
                {
                return false;
                }

            return _probes[probeKey.Serie].ContainsKey( probeKey );
            }

        public bool ContainsValue( IProbeData value )
            {
            // Any exception, such as the one raised for a null value, is logged and turned into
            // false.
            try
                {
                if( !_probes.ContainsKey( value.ProbeKey.Serie ) )
	                {
	                return false;
	                }

                // Searches only the bucket of the probe's own serie, comparing values with the
                // default equality of the stored type.
                return _probes[value.ProbeKey.Serie].ContainsValue( value );

                }
            catch( Exception e )
                {
                DiagnosticSingleton.Instance.Logger.LogError( e.Message, nameof( ContainsValue ) );

                return false;
                }
            }

        public ProbeKey GenerateUniqueKey( ProbeKeyType probeKeyType, string serie, string model, string integratedWedgeSerie, string integratedWedgeModel, ProbeConfigurationType probeConfigurationType )
            {
            // Asks UniqueNameGenerator for a user-defined identifier. It passes a predicate that
            // accepts a candidate only when the key built from it is not already in this
            // collection.
            var userDefinedIdentifier = UniqueNameGenerator.MakeUnique( "", SeparatorType.Blank,
                                                                        proposedUserDefinedId => ValidateNameUnicity(
                                                                            probeKeyType, serie, model,
                                                                            proposedUserDefinedId,
                                                                            integratedWedgeSerie, integratedWedgeModel, probeConfigurationType ), "" );

            return new ProbeKey( probeKeyType, serie, model, userDefinedIdentifier, integratedWedgeSerie, integratedWedgeModel, probeConfigurationType );
            }

        public IReadOnlyCollection<ProbeKey> GetKeys( string serie )
            {
            // Throws KeyNotFoundException for a serie that has no bucket, while ContainsKey and
            // TryGetValue return false in that case.
            return _probes[serie].Keys;
            }

        public bool Remove( ProbeKey key )
            {
            ValidateReadOnly();
            return InternalRemove( key );
            }

        public bool TryGetValue( ProbeKey probeKey, out IProbeData probeData )
            {
            // A missing serie bucket yields false and null data instead of an exception.
            if( !_probes.TryGetValue( probeKey.Serie, out var probeCollection ) )
                {
                probeData = null;
                return false;
                }

            return probeCollection.TryGetValue( probeKey, out probeData );
            }

        /// <summary>
        /// A serie is listed when at least one of its keys passes both filters. With probeType
        /// Wedge and no configuration filter, only series holding a wedge key are returned.
        /// </summary>
        public IReadOnlyCollection<string> GetSeries( ProbeKeyType? probeType = null, ProbeConfigurationType? probeConfigurationType = null )
            {
            var series = new HashSet<string>();
            
            foreach ( var probe in _probes.Values )
                {
                foreach ( var key in probe.Keys )
                    {
                    if ( !ValidateProbeKeyType( key, probeType, probeConfigurationType ) )
                        {
                        continue;
                        }

                    series.Add( key.Serie );
                    }
                }
            
            return series;
            }

        private static bool ValidateProbeKeyType( ProbeKey key, ProbeKeyType? probeType, ProbeConfigurationType? probeConfigurationType )
            {
            // A null filter matches any key, so calling with both arguments null returns every
            // serie.
            return ( probeConfigurationType == null || key.ProbeConfigurationType == probeConfigurationType ) && ( probeType == null || key.ProbeKeyType == probeType );
            }

        public void Import( IEnumerable<IProbeData> newProbes )
            {
            throw new NotSupportedException( "Import/export is not supported." );
            }

        public void Update( IEnumerable<IProbeData> newProbes )
            {
            throw new NotSupportedException( "Import/export is not supported." );
            }

        public IEnumerable<IProbeData> Export( IEnumerable<ProbeKey> probeKeys )
            {
            throw new NotSupportedException( "Import/export is not supported." );
            }

        public void Refresh()
            {
            // Nothing to refresh here, so it does nothing.
            }

        /// <summary>
        /// Deletes the user-created wedge entries that none of the given groups has configured.
        /// </summary>
        public void RemoveUnusedWedges( IReadOnlyList<IGroup> groups )
            {
            // Collects the keys of the wedges configured on each group's pulser and receiver. A
            // null group, or a null link anywhere in either chain, adds nothing.
            var wedgeInGroupsKeys = new List<ProbeKey>();
            if ( groups != null )
            {
                foreach ( var group in groups )
                    {
                    var pulserSourceTransducer = group?.SourceProbeAssembly?.Value?.Pulser?.ConfiguredWedge?.Value;
                    var receiverSourceTransducer = group?.SourceProbeAssembly?.Value?.Receiver?.Value?.ConfiguredWedge?.Value;

                    if ( pulserSourceTransducer != null )
                        {
                        wedgeInGroupsKeys.Add( pulserSourceTransducer.ProbeKey );
                        }

                    if ( receiverSourceTransducer != null )
                        {
                        wedgeInGroupsKeys.Add( group.SourceProbeAssembly.Value.Receiver.Value.ConfiguredWedge.Value.ProbeKey );
                        }
                    }
                }

            var keysToRemove = new List<ProbeKey>();
            foreach ( var key in Keys )
                {
                // A key is removed only when it is a wedge, both its identifier and its serie are
                // non-default, and no group references it. Default entries and other probe types
                // stay.
                if ( !key.IsDefaultUserDefinedIdentifier() && !key.IsDefaultSerie() && key.ProbeKeyType == ProbeKeyType.Wedge && !wedgeInGroupsKeys.Contains( key ) )
                    {
                    keysToRemove.Add( key );
                    }
                }

            // Goes through the public Remove, so on a read-only collection the first removal
            // throws InvalidOperationException.
            foreach ( var keyToRemove in keysToRemove )
                {
                Remove( keyToRemove );
                }
            }

        /// <summary>
        /// Skips the read-only check, so it can fill a collection created read-only. It raises an
        /// Add notification even when it overwrites an existing entry.
        /// </summary>
        internal void InternalAdd( IProbeData probe )
            {
            var probeSerie = probe.ProbeKey.Serie;
            if( _probes.ContainsKey( probeSerie ) )
                {
                if (_probes[probeSerie].ContainsKey( probe.ProbeKey ) )
                    {
                    _probes[probeSerie][probe.ProbeKey] = probe;
                    }
                else
                    {
                    _probes[probeSerie].Add( probe.ProbeKey, probe );
                    }
                }
            else
                {
                // A serie seen for the first time gets its own bucket, seeded with this probe.
                var list = new Dictionary<ProbeKey, IProbeData> { { probe.ProbeKey, probe } };
                _probes.Add( probeSerie, list );
                }
            CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, probe.ProbeKey ) );
            }

        private void InternalReplace( IProbeData probe )
            {
            // Only an entry that already exists is reported as Replace, with the same key passed
            // as both the new and the old item.
            if( _probes.ContainsKey( probe.ProbeKey.Serie ) && _probes[probe.ProbeKey.Serie].ContainsKey( probe.ProbeKey ) )
                {
                _probes[probe.ProbeKey.Serie][probe.ProbeKey] = probe;
                CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Replace, probe.ProbeKey, probe.ProbeKey ) );
                }
            else
                {
                InternalAdd( probe );
                }
            }

        private bool InternalRemove( ProbeKey key )
            {
            if( !_probes.ContainsKey( key.Serie ) )
                {
                return false;
                }

            if( _probes[key.Serie].Remove( key ) )
                {
                // Dropping the emptied bucket keeps Series from listing a serie that has no probes
                // left.
                if( _probes[key.Serie].Count == 0 )
	                {
	                _probes.Remove( key.Serie );
	                }
                // Raised only after a successful removal; an unknown key returns false and raises
                // no event.
                CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Remove, key ) );
                return true;
                }

            return false;
            }

        private void ValidateReadOnly()
            {
            if( IsReadOnly )
                {
                throw new InvalidOperationException( "Cannot modify, collection is readOnly" );
                }
            }

        private bool ValidateNameUnicity( ProbeKeyType probeKeyType, string serie, string model, string userDefinedId, string integratedWedgeSerie, string integratedWedgeModel, ProbeConfigurationType probeConfigurationType )
            {
            // Builds the candidate key with the same arguments GenerateUniqueKey later uses, so
            // the key that was checked is the key that is returned.
            var newKey = new ProbeKey( probeKeyType, serie, model, userDefinedId, integratedWedgeSerie, integratedWedgeModel, probeConfigurationType );

            return !ContainsKey( newKey );
            }

        private IReadOnlyCollection<ProbeKey> GetKeys()
            {
            // Concatenates the keys of every bucket into a fresh list; the keys are unique because
            // each key sits only in the bucket of its own serie.
            var keys = new List<ProbeKey>();

            foreach ( var probeCollection in _probes.Values )
                {
                keys.AddRange( probeCollection.Keys );
                }

            return keys;
            }
        }
    }
