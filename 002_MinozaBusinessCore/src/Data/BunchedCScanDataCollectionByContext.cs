using System;
using System.Collections.Generic;
using BaseUtil.Net.MemoryZone;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Pipeline;
using TimeStamps = UltrasoundFoundation.Data.TimeStamps;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// C-scan readings of one group, keyed by context. Every reading is a <see cref="CScanDataDelegate"/>
    /// mapped on one slot of a single shared array, so the whole collection is stored "bunched" in one
    /// block that outputs refill in place each cycle.
    /// </summary>
    internal sealed class BunchedCScanDataCollectionByContext : ICScanDataCollectionByContext
    {
        internal static readonly string PointStampName = "CScanDataCollection";

        private readonly Minoza.DataComponent.IUltrasoundData _sourceData;
        private readonly UnitType _unitType;
        private readonly Minoza.Model.Data.DataType _dataType;
        private readonly Dictionary<CScanDataIdentifier, CScanDataDelegate> _cscanDatas;
        private readonly List<CScanDataIdentifier> _orderedKeys;
        private readonly SharedArray<CScanData> _sharedArray;

        /// <summary>
        /// The configuration number is the one of the cycle the collection was built for; the cycle id
        /// follows the source cycle data.
        /// </summary>
        public BunchedCScanDataCollectionByContext(Minoza.DataComponent.IUltrasoundData sourceData, UnitType unitType,
            Minoza.Model.Data.DataType dataType, int groupDataID)
        {
            if (sourceData == null)
            {
                throw new ArgumentNullException(nameof(sourceData));
            }

            _sourceData = sourceData;
            _unitType = unitType;
            _dataType = dataType;
            _cscanDatas = new Dictionary<CScanDataIdentifier, CScanDataDelegate>();
            _orderedKeys = new List<CScanDataIdentifier>();
            _sharedArray = new SharedArray<CScanData>();

            ConfigurationNumber = sourceData.ConfigurationNumber.StoppingAcquisition;
            GroupDataID = groupDataID;
            PublishedTimeStamps = new TimeStamps();
        }

        public ulong ConfigurationNumber { get; }

        public ulong CycleID => _sourceData.CycleID;

        public TimeStamps PublishedTimeStamps { get; }

        public int GroupDataID { get; }

        public int Count => _orderedKeys.Count;

        public int TotalDataQuantity => _sharedArray.MappedCount;

        public IEnumerable<CScanDataIdentifier> Keys => _orderedKeys;

        public IEnumerable<ICScanData> Values
        {
            get
            {
                foreach (var key in _orderedKeys)
                {
                    yield return _cscanDatas[key];
                }
            }
        }

        public ICScanData this[CScanDataIdentifier key] => _cscanDatas[key];

        /// <summary>
        /// Adds a reading for the context. It can be read or written only after <see cref="UpdateSharedMemory"/>.
        /// </summary>
        public void Add(CScanDataIdentifier key)
        {
            // The reading's cycle and time stamps are those of the collection.
            _cscanDatas.Add(key, new CScanDataDelegate(this, _unitType, _dataType));
            _orderedKeys.Add(key);
        }

        /// <summary>
        /// Lays every reading out again on a shared array sized for all the readings, in the order they
        /// were added. Values written before are not kept.
        /// </summary>
        public void UpdateSharedMemory()
        {
            if (_orderedKeys.Count == 0)
            {
                return;
            }

            _sharedArray.Resize(_orderedKeys.Count);
            foreach (var key in _orderedKeys)
            {
                _sharedArray.Map(_cscanDatas[key]);
            }
        }

        /// <summary>
        /// The writable reading of a context.
        /// </summary>
        public CScanDataDelegate GetConcreteElement(CScanDataIdentifier key)
        {
            return _cscanDatas[key];
        }

        /// <summary>
        /// Takes the time stamps of the source cycle and adds this collection's own tick-count stamp.
        /// </summary>
        public void StampTimes()
        {
            if (_sourceData.PublishedTimeStamps != null)
            {
                PublishedTimeStamps.Set(_sourceData.PublishedTimeStamps);
            }
            PublishedTimeStamps.Set(PointStampName, Environment.TickCount);
        }

        public bool ContainsKey(CScanDataIdentifier key)
        {
            return _cscanDatas.ContainsKey(key);
        }

        public ICScanData ElementAt(int index)
        {
            return _cscanDatas[_orderedKeys[index]];
        }

        public void CopyTo(CScanData[] destination, int destinationOffset)
        {
            if (TotalDataQuantity == 0)
            {
                return;
            }

            if ((destination.Length - destinationOffset) < TotalDataQuantity)
            {
                throw new InvalidOperationException("Not enough space in destination to copy data.");
            }

            _sharedArray.CopyTo(destination, destinationOffset);
        }

        /// <summary>
        /// A deep copy: the clone has its own shared array holding the same values.
        /// </summary>
        public BunchedCScanDataCollectionByContext Clone()
        {
            var clone = new BunchedCScanDataCollectionByContext(_sourceData, _unitType, _dataType, GroupDataID);
            foreach (var key in _orderedKeys)
            {
                clone.Add(key);
            }
            clone.UpdateSharedMemory();

            if (TotalDataQuantity > 0)
            {
                _sharedArray.CopyTo(clone._sharedArray);
            }

            foreach (var key in _orderedKeys)
            {
                var source = _cscanDatas[key];
                var copy = clone._cscanDatas[key];
                copy.GateStart = source.GateStart;
                copy.GateRange = source.GateRange;
                copy.GateThreshold = source.GateThreshold;
                copy.CorrectionType = source.CorrectionType;
            }

            clone.PublishedTimeStamps.Set(PublishedTimeStamps);
            return clone;
        }

        public void SetMissedStatus(bool value)
        {
            foreach (var key in _orderedKeys)
            {
                var cscanData = _cscanDatas[key];
                var status = cscanData.Status;
                status.IsMissed = value;
                cscanData.Status = status;
            }
        }
    }
}
