/*
 * Serves phased array transducers from a probe source and keeps each probe loaded through TryGet
 * in an in-memory cache keyed by identifier. Listing and Contains calls always go to the source,
 * while TryGet answers from the cache when it can. Each change made through the repository goes to
 * the source first and is then reflected in the cache by removing, replacing or clearing entries,
 * so a later TryGet does not return an outdated probe.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Probe.Persistence.PhasedArray
{
    class PhasedArrayTransducerRepository : IPhasedArrayTransducerRepository
    {
        private readonly IProbeSource<BusinessCore.PhasedArray.PhasedArrayProbe> _transducerSource;
        /// <summary>
        /// Filled only by a successful TryGet and by Replace; there is no size limit or expiry.
        /// </summary>
        private readonly Dictionary<ProbeIdentifier, BusinessCore.PhasedArray.PhasedArrayProbe> _cache;

        public bool IsReadOnly => _transducerSource.IsReadOnly;

        internal PhasedArrayTransducerRepository(IProbeSource<BusinessCore.PhasedArray.PhasedArrayProbe> transducerSource)
        {
            if(transducerSource == null)
            {
                throw new System.ArgumentNullException(nameof(transducerSource));
            }
            
            _transducerSource = transducerSource;
            _cache = new Dictionary<ProbeIdentifier, BusinessCore.PhasedArray.PhasedArrayProbe>();
        }

        public IEnumerable<string> GetSeries()
        {
            return _transducerSource.GetSeries();
        }

        public IEnumerable<ProbeIdentifier> GetIdentifiers()
        {
            return _transducerSource.GetIdentifiers();
        }

        public IEnumerable<ProbeIdentifier> GetIdentifiers(string serie)
        {
            return _transducerSource.GetIdentifiers(serie);
        }

        public bool Contains(ProbeIdentifier identifier)
        {
            return _transducerSource.Contains(identifier);
        }

        public bool Contains(BusinessCore.PhasedArray.PhasedArrayProbe item, bool compareContent = false)
        {
            return _transducerSource.Contains(item, compareContent);
        }

        /// <summary>
        /// A cache hit returns true with an empty error without touching the source; a source
        /// failure returns false with the source's error and caches nothing, so the next call asks
        /// the source again.
        /// </summary>
        public bool TryGet(ProbeIdentifier identifier, out BusinessCore.PhasedArray.PhasedArrayProbe item, out string error)
        {
            if (_cache.ContainsKey(identifier))
            {
                item = _cache[identifier];
                error = "";
                return true;
            }
            
            if(_transducerSource.TryGet(identifier, out item, out error))
            {
                _cache.Add(identifier, item);
                return true;
            }

            return false;
        }

        public void Add(BusinessCore.PhasedArray.PhasedArrayProbe item, bool overwrite = false)
        {
            _transducerSource.Add(item, overwrite);
            // The entry is dropped rather than updated, so the next TryGet reloads the stored
            // probe; this also covers an overwrite of an existing identifier.
            _cache.Remove(ProbeIdentifierExtractor.GetTransducerIdentifier(item));
        }

        public void Remove(ProbeIdentifier identifier)
        {
            _transducerSource.Remove(identifier);
            _cache.Remove(identifier);
        }

        public void Remove(BusinessCore.PhasedArray.PhasedArrayProbe item)
        {
            _transducerSource.Remove(item);
            _cache.Remove(ProbeIdentifierExtractor.GetTransducerIdentifier(item));
        }

        public void Replace(BusinessCore.PhasedArray.PhasedArrayProbe item)
        {
            _transducerSource.Replace(item);
            // The given item is stored directly, so a following TryGet returns that same object.
            _cache[ProbeIdentifierExtractor.GetTransducerIdentifier(item)] = item;
        }

        public void Export(string toFolder)
        {
            _transducerSource.Export(toFolder);
        }

        public void Import(string fromFolder, bool overwrite)
        {
            _transducerSource.Import(fromFolder, overwrite);
            // Any cached entry may have changed on import, so the whole cache is emptied.
            _cache.Clear();
        }

        public void Update()
        {
            _transducerSource.Update();
            // Cleared for the same reason as after Import.
            _cache.Clear();
        }

        public ICollection<ProbeIdentifier> GetWithElementCountLessThan(int elementCount)
        {
            return GetWithElementCountLessThan(elementCount, null);
        }

        /// <summary>
        /// Returns identifiers of probes whose pulser and receiver element numbers are all below
        /// elementCount; with elementCount 64, a probe whose highest element number is 63 is kept
        /// and one with 64 is not.
        /// </summary>
        public ICollection<ProbeIdentifier> GetWithElementCountLessThan(int elementCount, string serie)
        {
            var identifiers = new List<ProbeIdentifier>();
            // A count below 1 returns an empty list without reading the source.
            if (elementCount < 1)
            {
                return identifiers;
            }

            // A null serie means every identifier in the source.
            var currentIdentifiers = serie == null ? GetIdentifiers() : GetIdentifiers(serie);

            foreach (var probeIdentifier in currentIdentifiers)
            {
                string error;
                BusinessCore.PhasedArray.PhasedArrayProbe probe;

                // The highest (0-based) element number of the pulser and of the receiver is compared,
                // so a probe whose elements all fit in elementCount is kept. Each probe is loaded
                // through TryGet, which fills the cache, and probes that fail to load are skipped.
                if (this.TryGet(probeIdentifier, out probe, out error) &&
                    probe.Pulser.Elements.Max(e => e.Number) < elementCount &&
                    probe.Receiver.Elements.Max(e => e.Number) < elementCount)
                {
                    identifiers.Add(probeIdentifier);
                }
            }

            return identifiers;
        }

    }
}
