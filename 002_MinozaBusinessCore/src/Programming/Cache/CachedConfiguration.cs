/*
 * Holds the offline programming cache in memory: groups keyed by GroupIdentifier and connectors
 * keyed by ProbeAssemblyIdentifier, with lookups that walk from a group to its contexts and from a
 * context to its gates. Contexts and gates are read through casts to CachedContext and CachedGate.
 * CachedContext makes those casts hold for gates by overriding the factory and copy hooks, so the
 * base class builds CachedGate instances. The offline pulser and receiver configurations share one
 * instance of this class and read and write its groups and connectors directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Programming.Cache
{
    public class CachedConfiguration
    {
        /// <summary>
        /// Public mutable field; AddGroup keys each entry by the group's own GroupIdentifier, but
        /// direct writes can bypass that.
        /// </summary>
        public Dictionary<GroupIdentifier, CachedGroup> Groups;
        /// <summary>
        /// Filled lazily by the offline pulser and receiver configurations through GetOrAdd, so a
        /// probe assembly may have no entry until one of them writes to it.
        /// </summary>
        public Dictionary<ProbeAssemblyIdentifier, CachedConnector> Connectors { get; }
        public bool GateByContext { get; set; }

        public CachedConfiguration()
        {
            Groups = new Dictionary<GroupIdentifier, CachedGroup>();
            Connectors = new Dictionary<ProbeAssemblyIdentifier, CachedConnector>();
        }

        public int GroupCount => Groups.Count;

        public void ClearGroups()
        {
            Groups.Clear();
        }

        public void RemoveGroup(GroupIdentifier id)
        {
            Groups.Remove(id);
        }

        public void AddGroup(CachedGroup group)
        {
            // Dictionary.Add throws ArgumentException if a group with the same identifier is
            // already present, so replacing a group needs RemoveGroup first.
            Groups.Add(group.GroupIdentifier, group);
        }

        /// <summary>
        /// Returns null for an unknown identifier, whereas GetGroup throws in that case whenever
        /// any group exists.
        /// </summary>
        public CachedGroup GetGroupOrNull(GroupIdentifier groupId)
        {
            CachedGroup group;
            Groups.TryGetValue(groupId, out group);
            return group;
        }

        public CachedGroup GetGroup(GroupIdentifier groupId)
        {
            // Null comes back only when the cache holds no groups at all; with at least one group,
            // an unknown identifier makes the indexer throw KeyNotFoundException.
            if (Groups.Count == 0)
            {
                return null;
            }
            return Groups[groupId];
        }

        public CachedContext GetContext(GroupIdentifier groupId, uint contextId)
        {
            var group = GetGroup(groupId);
            // contextId is a position in ContextOutputSetups: with 3 contexts, ids 0 to 2 resolve
            // and id 3 or more returns null.
            if (group.ContextOutputSetups.Count <= contextId)
            {
                return null;
            }
            // The cast assumes every context in a cached group is a CachedContext and throws
            // InvalidCastException otherwise.
            return (CachedContext)group.ContextOutputSetups[(int)contextId];
        }

        public CachedGate GetGate(GroupIdentifier groupId, uint contextId, uint gateId)
        {
            var context = GetContext(groupId, contextId);
            // An out-of-range gate id throws here, whereas an out-of-range context id in
            // GetContext yields null.
            if (context.GateOutputSetups.Count <= gateId)
            {
                throw new ArgumentOutOfRangeException("Gate ID is not found for the following values : " +
                                                      $"GroupID - {groupId.Identifier} " +
                                                      $"ContextID - {contextId} " +
                                                      $"GateID - {gateId}");
            }
            return (CachedGate)context.GateOutputSetups[(int)gateId];
        }

        /// <summary>
        /// Overload for a context already in hand, skipping the group and context lookup; the range
        /// check and cast match the overload above.
        /// </summary>
        public CachedGate GetGate(ContextOutputSetup context, uint gateId)
        {
            if (context.GateOutputSetups.Count <= gateId)
            {
                throw new ArgumentOutOfRangeException("Gate ID is not found for the following values : " +
                                                      $"ContextID - {context.ID} " +
                                                      $"GateID - {gateId}");
            }
            return (CachedGate)context.GateOutputSetups[(int)gateId];
        }

        internal IReadOnlyList<GroupIdentifier> GetGroupIdentifiers()
        {
            // ToList returns a new list, so callers may add or remove groups while iterating the
            // result.
            return Groups.Keys.ToList();
        }
    }

    /// <summary>
    /// Context settings kept in the cache: gains in dB, a time-corrected gain curve and a beam
    /// angle in degrees.
    /// </summary>
    public class CachedContext : ContextOutputSetup
    {
        public double BeamGain; // in dB
        public double SumGain; // in dB
        public bool IsSumGainAutomatic;
        public IReadOnlySizingCurve TimeCorrectedGainCurve;
        public double BeamAngle;  // in degrees
        public CachedContext()
        {
            // A new context starts with automatic sum gain and a time-corrected gain curve holding
            // the single point (0, 0).
            IsSumGainAutomatic = true;
            TimeCorrectedGainCurve = new TimeCorrectedGainCurve(0, new List<SizingPoint>() { new SizingPoint(0, 0) }, 0);
        }

        public CachedContext(CachedContext other) : base(other)
        {
            BeamGain = other.BeamGain;
            SumGain = other.SumGain;
            IsSumGainAutomatic = other.IsSumGainAutomatic;
            // Only the curve reference is copied, so the copy and the source share one curve
            // object.
            TimeCorrectedGainCurve = other.TimeCorrectedGainCurve;
            BeamAngle = other.BeamAngle;
        }

        /// <summary>
        /// The base calls this hook to build gates, so every gate a CachedContext creates is a
        /// CachedGate and the casts in GetGate hold.
        /// </summary>
        protected override GateOutputSetup NewGateOutputSetup()
        {
            return new CachedGate();
        }

        protected override GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
        {
            // Copies go through CachedGate's copy constructor so the synchronization and detection
            // settings travel with the gate.
            return new CachedGate((CachedGate)source);
        }

        public CachedGate GetGate(int index)
        {
            return (CachedGate)GateOutputSetups[index];
        }
    }

    public class CachedGate : GateOutputSetup
    {
        /// <summary>
        /// Null id and event mean the gate has no synchronization source.
        /// </summary>
        public uint? SynchronizationSourceGateId;
        public GateEventType? SynchronizationSourceGateEvent;
        public GateEventType EventType;
        public GatePeakType PeakType;
        public GateSignalPolarity SignalPolarity;

        public CachedGate()
        {
            // Defaults: no synchronization source, crossing event, first peak, positive polarity.
            SynchronizationSourceGateId = null;
            SynchronizationSourceGateEvent = null;
            EventType = GateEventType.Crossing;
            PeakType = GatePeakType.First;
            SignalPolarity = GateSignalPolarity.Positive;
        }

        public CachedGate(CachedGate other) : base(other)
        {
            SynchronizationSourceGateId = other.SynchronizationSourceGateId;
            SynchronizationSourceGateEvent = other.SynchronizationSourceGateEvent;
            EventType = other.EventType;
            PeakType = other.PeakType;
            SignalPolarity = other.SignalPolarity;
        }
    }
}
