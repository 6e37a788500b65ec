/*
 * Implements IProbeSource as a source that is always empty and read-only: every query reports
 * nothing found, and changes, refresh, import and export throw NotSupportedException, except
 * Replace, which does nothing. ProbeSourceFactory returns it when the path is blank or does not
 * exist.
 */
using System;
using System.Collections.Generic;

namespace Minoza.Model.Probe.Persistence
{
    internal class NullProbeSource<T> : IProbeSource<T>
        where T : class
    {
        public bool IsReadOnly => true;

        private const string ReadOnlyError = "Cannot change readonly data base.";

        /// <summary>
        /// Shared empty instances returned by the series and name queries.
        /// </summary>
        private static readonly IEnumerable<string> EmptyStrings = new List<string>();
        private static readonly IEnumerable<Tuple<string, string>> EmptyTuples = new List<Tuple<string, string>>();

        public void Add(T item, bool overwrite = false)
        {
            throw new NotSupportedException(ReadOnlyError);
        }

        public bool Contains(string name)
        {
            return false;
        }

        public bool Contains(T item, bool compareContent = false)
        {
            return false;
        }

        public bool Contains(string model, string serialNumber)
        {
            return false;
        }

        public IEnumerable<Tuple<string, string>> GetNames()
        {
            return EmptyTuples;
        }

        public IEnumerable<Tuple<string, string>> GetNames(IEnumerable<string> series)
        {
            return EmptyTuples;
        }

        public IEnumerable<Tuple<string, string>> GetNames(string serie)
        {
            return EmptyTuples;
        }

        public IEnumerable<string> GetSeries()
        {
            return EmptyStrings;
        }

        public void Remove(T item)
        {
            throw new NotSupportedException(ReadOnlyError);
        }

        /// <summary>
        /// Returns without error, unlike Add and Remove, so a replace on this source silently has
        /// no effect.
        /// </summary>
        public void Replace(T item)
        {
        }

        /// <summary>
        /// Throws rather than doing nothing, so callers that refresh sources must allow for it
        /// here.
        /// </summary>
        public void Update()
        {
            throw new NotSupportedException(ReadOnlyError);
        }

        public void Export(string toFolder)
        {
            throw new NotSupportedException(ReadOnlyError);
        }

        public void Import(string fromFolder, bool overwrite)
        {
            throw new NotSupportedException(ReadOnlyError);
        }

        public IEnumerable<ProbeIdentifier> GetIdentifiers()
        {
            // Each call returns a new empty list rather than a shared one.
            return new List<ProbeIdentifier>();
        }

        public IEnumerable<ProbeIdentifier> GetIdentifiers(string serie)
        {
            return new List<ProbeIdentifier>();
        }

        public bool Contains(ProbeIdentifier identifier)
        {
            return false;
        }

        /// <summary>
        /// The error text uses the same format as the missing-item case in DataBaseAccessor.TryGet.
        /// </summary>
        public bool TryGet(ProbeIdentifier identifier, out T item, out string error)
        {
            item = default(T);
            error = $"Item {identifier} does not exist.";
            return false;
        }

        public void Remove(ProbeIdentifier identifier)
        {
            throw new NotSupportedException(ReadOnlyError);
        }
    }
}
