/*
 * Gives access to stored conventional wedges through a thin wrapper around one probe source. Each
 * member calls the matching source member with the same arguments and returns its result.
 * IsReadOnly mirrors the source, and no check of it is made here before changes are forwarded.
 */
using Minoza.BusinessCore.Conventional;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Probe.Persistence.Conventional
{
    internal class ConventionalWedgeRepository : IConventionalWedgeRepository
    {
        private readonly IProbeSource<ConventionalProbe> _wedgeSource;

        public bool IsReadOnly
        {
            get { return _wedgeSource.IsReadOnly; }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null source, so the field is never null afterwards.
        /// </summary>
        internal ConventionalWedgeRepository(IProbeSource<ConventionalProbe> wedgeSource)
        {
            if (wedgeSource == null)
            {
                throw new ArgumentNullException("wedgeSource");
            }

            _wedgeSource = wedgeSource;
        }

        public IEnumerable<string> GetSeries()
        {
            return _wedgeSource.GetSeries();
        }

        public IEnumerable<ProbeIdentifier> GetIdentifiers()
        {
            return _wedgeSource.GetIdentifiers();
        }

        public IEnumerable<ProbeIdentifier> GetIdentifiers(string serie)
        {
            return _wedgeSource.GetIdentifiers(serie);
        }

        public bool Contains(ProbeIdentifier identifier)
        {
            return _wedgeSource.Contains(identifier);
        }

        /// <summary>
        /// compareContent defaults to false; the comparison itself is done by the source.
        /// </summary>
        public bool Contains(ConventionalProbe item, bool compareContent = false)
        {
            return _wedgeSource.Contains(item, compareContent);
        }

        public bool TryGet(ProbeIdentifier identifier, out ConventionalProbe item, out string error)
        {
            return _wedgeSource.TryGet(identifier, out item, out error);
        }

        public void Add(ConventionalProbe item, bool overwrite = false)
        {
            _wedgeSource.Add(item, overwrite);
        }

        public void Remove(ProbeIdentifier identifier)
        {
            _wedgeSource.Remove(identifier);
        }

        public void Remove(ConventionalProbe item)
        {
            _wedgeSource.Remove(item);
        }

        public void Replace(ConventionalProbe item)
        {
            _wedgeSource.Replace(item);
        }

        public void Export(string toFolder)
        {
            _wedgeSource.Export(toFolder);
        }

        /// <summary>
        /// Unlike Add, overwrite has no default here and must be given by the caller.
        /// </summary>
        public void Import(string fromFolder, bool overwrite)
        {
            _wedgeSource.Import(fromFolder, overwrite);
        }

        public void Update()
        {
            _wedgeSource.Update();
        }
    }
}
