/*
 * Holds a copied set of C-scan readings keyed by identifier, and remembers the order in which keys
 * were added so that positional access and array copies follow the source's key order. CopyFrom
 * clears the dictionary and the key list, then refills both from another collection. Each reading
 * is wrapped in a nested Data object that copies the reading and its axis but reads the
 * configuration number, cycle and timestamps back from this collection. DeepClone applies CopyFrom
 * to a fresh instance.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Data;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.UltrasoundTechnology;
using UltrasoundFoundation.Data;
using CScanData = Minoza.BusinessCore.Data.CScanData;
using ICScanData = Minoza.BusinessCore.Data.ICScanData;
using IUltrasoundData = Minoza.BusinessCore.Data.IUltrasoundData;

namespace Minoza.Model.Data
{
    internal class BusinessCScanDataCollectionByContext : ICScanDataCollectionByContext, IUltrasoundData
    {
        /// <summary>
        /// Per-entry wrapper whose status flags and value come from its copied CScanData, while
        /// ConfigurationNumber, CycleID and PublishedTimeStamps are read from the owning collection
        /// on each access.
        /// </summary>
        private class Data : ICScanData, IUltrasoundData
        {
            private readonly IUltrasoundData _parent;

            public ulong ConfigurationNumber => _parent.ConfigurationNumber;

            /// <inheritdoc/>
            public ulong CycleID => _parent.CycleID;


            /// <inheritdoc/>
            public TimeStamps PublishedTimeStamps => _parent.PublishedTimeStamps;

            /// <inheritdoc/>
            public CScanDataStatus Status => CScanData.Status;

            /// <inheritdoc/>
            public bool IsDetected => CScanData.Status.IsDetected;

            /// <inheritdoc/>
            public bool IsOutOfRange => CScanData.Status.IsOutOfRange;

            /// <inheritdoc/>
            public bool IsNoData => CScanData.Status.IsNoData;

            /// <inheritdoc/>
            public bool IsSaturated => CScanData.Status.IsSaturated;

            /// <inheritdoc/>
            public bool IsSynchronized => CScanData.Status.IsSynchronized;

            /// <inheritdoc/>
            public bool IsValid => CScanData.Status.IsAmplitudeValid || CScanData.Status.IsPositionValid;

            /// <inheritdoc/>
            public float Value => CScanData.Value;

            /// <inheritdoc/>
            public IReadOnlyAxis Axis { get; }

            /// <inheritdoc/>
            public float GateStart { get; }

            /// <inheritdoc/>
            public float GateRange { get; }

            /// <inheritdoc/>
            public float GateThreshold { get; }

            /// <inheritdoc/>
            public UltrasoundPositionCorrectionType CorrectionType { get; }

            /// <inheritdoc/>
            public DataType Type { get; }

            /// <summary>
            /// Built once in the constructor; ToData and the collection's CopyTo both return this
            /// property's value instead of building a new one.
            /// </summary>
            public CScanData CScanData { get; }

            public Data(ICScanData other, IUltrasoundData parent)
            {
                // The parent is kept as a reference rather than copied, so a CycleID later set on
                // the collection shows through every entry.
                _parent = parent;
                CScanData = new CScanData(other);
                Axis = other.Axis.CloneAxis();
                Type = other.Type;
            }

            /// <inheritdoc/>
            public CScanData ToData()
            {
                return CScanData;
            }
        }

        /// <summary>
        /// Lookup by identifier only; positional access goes through _orderedKeys instead of
        /// relying on dictionary enumeration order.
        /// </summary>
        private readonly Dictionary<CScanDataIdentifier, Data> _interfacedData;
        /// <summary>
        /// Keys in the order CopyFrom added them, used by ElementAt and CopyTo; CopyFrom clears and
        /// fills it together with _interfacedData so the two stay in step.
        /// </summary>
        private readonly List<CScanDataIdentifier> _orderedKeys;

        /// <summary>
        /// A key that is not present makes the dictionary throw KeyNotFoundException.
        /// </summary>
        public ICScanData this[CScanDataIdentifier key] => _interfacedData[key];

        /// <inheritdoc/>
        public ulong ConfigurationNumber { get; private set; }

        /// <inheritdoc/>
        public int Count { get; private set; }

        /// <inheritdoc/>
        public ulong CycleID { get; set; }

        /// <inheritdoc/>
        public int GroupDataID { get; set; }

        /// <inheritdoc/>
        public IEnumerable<CScanDataIdentifier> Keys => _interfacedData.Keys;

        /// <inheritdoc/>
        public TimeStamps PublishedTimeStamps { get; private set; }

        /// <inheritdoc/>
        public int TotalDataQuantity { get; private set; }

        /// <inheritdoc/>
        public IEnumerable<ICScanData> Values => _interfacedData.Values;

        public BusinessCScanDataCollectionByContext()
        {
            _interfacedData = new Dictionary<CScanDataIdentifier, Data>();
            _orderedKeys = new List<CScanDataIdentifier>();
            // GroupDataID starts at int.MaxValue until CopyFrom or a caller assigns it.
            GroupDataID = int.MaxValue;
        }

        public void CopyFrom(ICScanDataCollectionByContext other)
        {
            ConfigurationNumber = other.ConfigurationNumber;
            CycleID = other.CycleID;
            // Timestamps are cloned when present; a null value in the source stays null here.
            PublishedTimeStamps = other.PublishedTimeStamps?.Clone();
            GroupDataID = other.GroupDataID;

            // Count and TotalDataQuantity are taken from the source as reported, not recounted
            // from the keys copied below, and CopyTo's space check depends on TotalDataQuantity.
            Count = other.Count;
            TotalDataQuantity = other.TotalDataQuantity;

            _interfacedData.Clear();
            _orderedKeys.Clear();
            // A duplicate key from the source would make Dictionary.Add throw partway through,
            // leaving only the entries added so far.
            foreach (CScanDataIdentifier key in other.Keys)
            {
                ICScanData otherData = other[key];

                _interfacedData.Add(key, new Data(otherData, this));
                _orderedKeys.Add(key);
            }
        }

        /// <summary>
        /// Because the clone is filled through its own CopyFrom, its entries take the clone as
        /// parent, not this collection.
        /// </summary>
        public BusinessCScanDataCollectionByContext DeepClone()
        {
            var clone = new BusinessCScanDataCollectionByContext();
            clone.CopyFrom(this);
            return clone;
        }

        /// <inheritdoc/>
        public bool ContainsKey(CScanDataIdentifier key)
        {
            return _interfacedData.ContainsKey(key);
        }

        /// <inheritdoc cref="ICScanDataCollectionByContext.CopyTo(CScanData[], int)"/>
        public void CopyTo(CScanData[] destination, int destinationOffset)
        {
            // Example: a destination of length 10 with offset 4 leaves 6 slots; with
            // TotalDataQuantity 7, 6 < 7 throws before anything is written.
            if ((destination.Length - destinationOffset) < TotalDataQuantity)
            {
                throw new InvalidOperationException("Not enough space in destination to copy data.");
            }

            int index = destinationOffset;
            foreach (CScanDataIdentifier key in _orderedKeys)
            {
                // One reading per key, written in _orderedKeys order starting at
                // destinationOffset.
                destination[index++] = _interfacedData[key].CScanData;
            }
        }

        public ICScanData ElementAt(int index)
        {
            // The index refers to the key order; an index outside the list throws
            // ArgumentOutOfRangeException.
            return _interfacedData[_orderedKeys[index]];
        }
    }
}
