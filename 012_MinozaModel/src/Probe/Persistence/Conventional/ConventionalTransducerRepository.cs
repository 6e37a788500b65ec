/*
 * Gives access to stored conventional transducers by forwarding every query, change, import and
 * export call unchanged to the probe source given at construction. It holds no state besides that
 * source. IsReadOnly reports the source's flag, and no check of it is made here before Add,
 * Remove, Replace or Import.
 */
using Minoza.BusinessCore.Conventional;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Probe.Persistence.Conventional
{
    internal class ConventionalTransducerRepository : IConventionalTransducerRepository
    {
        private readonly IProbeSource<BusinessCore.Conventional.ConventionalProbe> _transducerSource;

        public bool IsReadOnly
        {
            get { return _transducerSource.IsReadOnly; }
        }

        /// <summary>
        /// A null source is rejected at once, so every later call can use the source without a null
        /// check.
        /// </summary>
        internal ConventionalTransducerRepository(IProbeSource<ConventionalProbe> transducerSource)
        {
            if (transducerSource == null)
            {
                throw new ArgumentNullException("transducerSource");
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

        /// <summary>
        /// compareContent defaults to false and is passed on; the source decides how items are
        /// compared.
        /// </summary>
        public bool Contains(ConventionalProbe item, bool compareContent = false)
        {
            return _transducerSource.Contains(item, compareContent);
        }

        public bool TryGet(ProbeIdentifier identifier, out ConventionalProbe item, out string error)
        {
            return _transducerSource.TryGet(identifier, out item, out error);
        }

        /// <summary>
        /// overwrite defaults to false and is passed on together with the item.
        /// </summary>
        public void Add(ConventionalProbe item, bool overwrite = false)
        {
            _transducerSource.Add(item, overwrite);
        }

        public void Remove(ProbeIdentifier identifier)
        {
            _transducerSource.Remove(identifier);
        }

        public void Remove(ConventionalProbe item)
        {
            _transducerSource.Remove(item);
        }

        public void Replace(ConventionalProbe item)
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

        /// <summary>
        /// Forwarded with no arguments; any refresh of stored contents is up to the source.
        /// </summary>
        public void Update()
        {
            _transducerSource.Update();
        }
    }
}
