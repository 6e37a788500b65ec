/*
 * Combines named child probe collections into a single read-only view. A HashSet caches the union
 * of all the children's keys. AddCollection, RemoveCollection and the children's CollectionChanged
 * events keep that cache current, and the composite re-raises each change as its own event.
 * Lookups check the cache first and then ask the children in turn, and the first child holding the
 * key supplies the data. Every mutating member throws NotSupportedException, and Refresh is
 * forwarded to each child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Minoza.Foundation;

namespace Minoza.Model.Probe.Collection
    {
    internal class ProbeCollectionComposite : IProbeCollection
        {
        /// <summary>
        /// Children are stored by a caller-supplied id; a second child with the same id makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private readonly Dictionary<string, IProbeCollection> _probeCollections;

        /// We maintain key collection as a cache to speed up lookup through multiple dictionaries in the 
        /// composite.
        private HashSet<ProbeKey> _keys;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        internal ProbeCollectionComposite()
            {
            _probeCollections = new Dictionary<string, IProbeCollection>();
            _keys = new HashSet<ProbeKey>();
            }

        public IProbeData this[ProbeKey key]
            {
            get
                {
                // A key missing from the cache throws here. A cached key that no child holds
                // throws from InternalGetProbe instead.
                if (!_keys.Contains(key))
                    {
                    throw new KeyNotFoundException( "Probe was not found in collection." );
                    }

                    return InternalGetProbe( key );
                }
            // Setting a probe data for a given key does not make sense for a composite.
            set { throw new NotSupportedException( "We only support fully read only composite for now." ); }
            }

        public bool CanExport => false;

        public bool CanImport => false;

        public bool CanUpdate => false;

        public int Count
            {
            // Counts distinct keys, so a key held by two children is counted once.
            get { return _keys.Count; }
            }

        public bool IsReadOnly => true;

        public IReadOnlyCollection<ProbeKey> Keys => _keys ?? ( _keys = GetKeys() );
        public IReadOnlyCollection<string> Series => GetSeries();

        public void Add( IProbeData value )
            {
            throw new NotSupportedException( "We only support fully read only composite for now." );
            }

        public bool ContainsKey( ProbeKey key )
            {
            // Answered from the key cache alone, without asking any child.
            return Keys.Contains( key );
            }

        public bool ContainsValue( IProbeData value )
            {
            if( !_keys.Contains( value.ProbeKey ) )
                {
                return false;
                }

            // Only the first child found holding the key is asked about the value. A matching
            // value in a later child with the same key is therefore not found.
            foreach( var probeCollection in _probeCollections.Values )
                {
                if( probeCollection.ContainsKey( value.ProbeKey ) )
                    {
                    return probeCollection.ContainsValue( value );
                    }
                }

            return false;
            }

        public ProbeKey GenerateUniqueKey( ProbeKeyType probeKeyType, string serie, string model, string integratedWedgeSerie, string integratedWedgeModel, ProbeConfigurationType probeConfigurationType )
            {
            // Uniqueness is checked against the union of all children's keys, not against any
            // single child.
            var userDefinedId = UniqueNameGenerator.MakeUnique( "", SeparatorType.Blank, proposedUserDefinedId => ValidateNameUnicity( probeKeyType, serie, model, proposedUserDefinedId, integratedWedgeSerie, integratedWedgeModel, probeConfigurationType ), "" );
            ProbeKey probeKey = new ProbeKey( probeKeyType, serie, model, userDefinedId, integratedWedgeSerie, integratedWedgeModel, probeConfigurationType );
            return probeKey;
            }

        public IReadOnlyCollection<ProbeKey> GetKeys( string serie )
            {
            var keys = new HashSet<ProbeKey>();

            foreach( var collection in _probeCollections.Values )
                {
                // Each child is asked for the same serie. HeapProbeCollection throws
                // KeyNotFoundException for a serie it lacks, and that exception is not caught
                // here.
                foreach( var key in collection.GetKeys( serie ) )
                    {
                    keys.Add( key );
                    }
                }

            return keys;
            }

        public bool Remove( ProbeKey key )
            {
            throw new NotSupportedException( "We only support fully read only composite for now." );
            }

        public bool TryGetValue( ProbeKey probeKey, out IProbeData probeData )
            {
            // Returns false for a key that is not cached. For a cached key that no child holds,
            // the KeyNotFoundException from InternalGetProbe propagates.
            probeData = InternalGetProbe( probeKey );
            return probeData != null;
            }

        public IReadOnlyCollection<string> GetSeries( ProbeKeyType? probeType = null, ProbeConfigurationType? probeConfigurationType = null )
            {
            var series = new HashSet<string>();

            foreach ( var probeCollection in _probeCollections.Values )
                {
                // The child's own filtering is reused; a serie reported by several children
                // appears once in the set.
                foreach ( var serie in probeCollection.GetSeries(probeType, probeConfigurationType) )
                    {
                    series.Add( serie );
                    }
                }

            return series;
            }

        public void Import( IEnumerable<IProbeData> newProbes )
            {
            throw new NotSupportedException( "We only support fully read only composite for now." );
            }

        public void Update( IEnumerable<IProbeData> newProbes )
            {
            throw new NotSupportedException( "We only support fully read only composite for now." );
            }

        public IEnumerable<IProbeData> Export( IEnumerable<ProbeKey> probeKeys )
            {
            throw new NotSupportedException( "We only support fully read only composite for now." );
            }

        public void Refresh()
            {
            foreach( var probeCollection in _probeCollections )
                {
                // The cache is not touched directly here; any key changes arrive through the
                // events the children raise.
                probeCollection.Value.Refresh();
                }
            }

        internal void AddCollection( string collectionId, IProbeCollection collection )
            {
            // Dictionary.Add runs first, so a duplicate id throws before any key is cached or any
            // handler is attached.
            _probeCollections.Add( collectionId, collection );
            foreach (var newKey in collection.Keys)
                {
                if ( _keys.Contains( newKey ) )
                    {
                    continue;
                    }
                _keys.Add( newKey );
                }

            // From now on, changes inside the child update the cache and are re-raised through
            // OnCollectionChanged.
            collection.CollectionChanged += OnCollectionChanged;

            // The Add event lists all of the child's keys, including keys that another child
            // already held.
            CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, new List<ProbeKey>( collection.Keys ) ) );
            }

        internal bool RemoveCollection( string collectionId )
            {
            if( !_probeCollections.ContainsKey( collectionId ) )
                {
                return false;
                }

            var collection = _probeCollections[collectionId];
            // Each key of the child is dropped unless another child still holds it.
            collection.CollectionChanged -= OnCollectionChanged;
            foreach (var key in collection.Keys)
                {
                if( !IsKeyHeldByAnotherCollection( key, collection ) )
                    {
                    _keys.Remove( key );
                    }
                }

            // The Remove event lists every key of the child, even keys that stay cached because
            // another child still holds them.
            CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Remove, new List<ProbeKey>( collection.Keys ) ) );

            // The child is still in the dictionary during the loop above, which is why
            // IsKeyHeldByAnotherCollection excludes it by reference.
            return _probeCollections.Remove( collectionId );
            }

        internal IProbeCollection GetCollection( string collectionId )
            {
            // Throws KeyNotFoundException for an unknown id.
            return _probeCollections[collectionId];
            }

        /// <summary>
        /// Backs the Series property and, unlike the public overload, applies no filter.
        /// </summary>
        private IReadOnlyCollection<string> GetSeries()
            {
            var series = new HashSet<string>();

            foreach (var probeCollection in _probeCollections.Values)
                {
                foreach ( var serie in probeCollection.Series )
                    {
                    series.Add( serie );
                    }
                }

            return series;
            }

        private IProbeData InternalGetProbe( ProbeKey key )
            {
            if (!_keys.Contains( key ))
                {
                return null;
                }

            // Children are asked in dictionary enumeration order, so when two children hold the
            // same key, the first one found supplies the data.
            foreach (var probeCollection in _probeCollections.Values)
                {
                if ( probeCollection.ContainsKey( key ) )
                    {
                    return probeCollection[key];
                    }
                }
            // Reached when the cache still has the key but no child holds it anymore.
            throw new KeyNotFoundException( "Probe was not found in collection." );
            }

        /// <summary>
        /// Whether a child other than the given one still holds the key, in which case the key
        /// stays in the cache.
        /// </summary>
        private bool IsKeyHeldByAnotherCollection( ProbeKey key, object collection )
            {
            // Compares by reference, so the sending or departing child is excluded even when
            // another child is equal to it.
            return _probeCollections.Values.Any( c => !ReferenceEquals( c, collection ) && c.ContainsKey( key ) );
            }

        private HashSet<ProbeKey> GetKeys()
            {
            var keys = new HashSet<ProbeKey>();

            foreach( var probeCollection in _probeCollections )
                {
                keys.UnionWith( probeCollection.Value.Keys );
                }

            return keys;
            }

        private void OnCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
            {
            switch( e.Action )
                {
                case NotifyCollectionChangedAction.Add:
                    foreach (ProbeKey newKey in e.NewItems)
                        {
                        // HashSet.Add keeps a key that another child already held from appearing
                        // twice.
                        _keys.Add( newKey );
                        }
                    // Re-raised with the same items but with this composite as the sender.
                    CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, e.NewItems ) );
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Removed from the cache unless another child still holds the same key.
                    foreach( ProbeKey deletedKey in e.OldItems )
                        {
                        if( !IsKeyHeldByAnotherCollection( deletedKey, sender ) )
                            {
                            _keys.Remove( deletedKey );
                            }
                        }

                    CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Remove, e.OldItems ) );
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // A replace changes data, not keys, so the cache is left as it is.
                    CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Replace, e.NewItems, e.OldItems ) );
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A reset carries no items, so the cache is rebuilt from every child.
                    _keys = GetKeys();

                    CollectionChanged?.Invoke( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
                    break;
                case NotifyCollectionChangedAction.Move:
                    // A move changes no keys, so nothing is updated or raised.
                    break;
                default:
                    throw new ArgumentOutOfRangeException( nameof( e ) );
                }
            }

        private bool ValidateNameUnicity( ProbeKeyType probeKeyType, string serie, string model, string userDefinedId, string integratedWedgeSerie, string integratedWedgeModel, ProbeConfigurationType probeConfigurationType )
            {
            // Checks against the composite's whole key cache, matching what GenerateUniqueKey
            // returns.
            var newKey = new ProbeKey( probeKeyType, serie, model, userDefinedId, integratedWedgeSerie, integratedWedgeModel, probeConfigurationType );

            return !ContainsKey( newKey );
            }
        }
    }
