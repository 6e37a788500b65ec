/*
 * Serves phased array wedges by passing each call straight to the probe source given at
 * construction. Unlike the transducer repository it keeps no cache, so each TryGet reads the
 * source and no change needs local bookkeeping.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Probe.Persistence.PhasedArray
{
    class PhasedArrayWedgeRepository : IPhasedArrayWedgeRepository
    {
        private readonly IProbeSource<BusinessCore.PhasedArray.PhasedArrayProbe> _transducerSource;

        public bool IsReadOnly => _transducerSource.IsReadOnly;

        /// <summary>
        /// A null source throws ArgumentNullException here, so every later call can use it without
        /// a check.
        /// </summary>
        internal PhasedArrayWedgeRepository(IProbeSource<BusinessCore.PhasedArray.PhasedArrayProbe> transducerSource)
        {
            if(transducerSource == null)
            {
                throw new System.ArgumentNullException(nameof(transducerSource));
            }
            
            _transducerSource = transducerSource;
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
        /// Reads through the source every time; the source's result and error are returned
        /// unchanged.
        /// </summary>
        public bool TryGet(ProbeIdentifier identifier, out BusinessCore.PhasedArray.PhasedArrayProbe item, out string error)
        {
            return _transducerSource.TryGet(identifier, out item, out error);
        }

        /// <summary>
        /// Add, Remove, Replace, Import and Update only forward to the source, as nothing is held
        /// here that could become outdated.
        /// </summary>
        public void Add(BusinessCore.PhasedArray.PhasedArrayProbe item, bool overwrite = false)
        {
            _transducerSource.Add(item, overwrite);
        }

        public void Remove(ProbeIdentifier identifier)
        {
            _transducerSource.Remove(identifier);
        }

        public void Remove(BusinessCore.PhasedArray.PhasedArrayProbe item)
        {
            _transducerSource.Remove(item);
        }

        public void Replace(BusinessCore.PhasedArray.PhasedArrayProbe item)
        {
            _transducerSource.Replace(item);
        }

        public void Export(string toFolder)
        {
            _transducerSource.Export(toFolder);
        }

        public void Import(string fromFolder, bool overwrite)
        {
            _transducerSource.Import(fromFolder, overwrite);
        }

        public void Update()
        {
            _transducerSource.Update();
        }

    }
}
