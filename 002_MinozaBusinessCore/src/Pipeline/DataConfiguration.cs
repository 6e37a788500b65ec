/*
 * Gathers every kind of pipeline configuration into separate lists, along with encoder settings, a
 * cycle frequency and a per-cycle handler. Callers fill the lists and then ask for groupings:
 * MergeConfigurationsByGroup sorts everything into buckets by group id, and
 * GetGroupOrderedListOfConfigurations orders those buckets by a context group list. The
 * Get…Configuration methods return objects that share the same list instances, sometimes with one
 * kind replaced by an empty list, so a change made through one object shows up in the others. The
 * presence checks are recomputed from the lists on every call.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Data;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.ProcessConfiguration.DigitalOutput;

namespace Minoza.BusinessCore.Pipeline
{
    public class DataConfiguration
    {
        /// <summary>
        /// The type of CycleHandler, which receives one IBusinessCycleData.
        /// </summary>
        public delegate void BusinessCycleDataHandler(IBusinessCycleData data);

        public List<SingleContextAScanConfiguration> SingleContextAScans { get; private set; }
        public List<SingleContextCScanDataConfiguration> SingleContextCScanDatas { get; private set; }
        public List<BoxGateDataConfiguration> BoxGateDatas { get; private set; }
        public List<AScanFormationConfiguration> AScanFormations { get; private set; }
        public List<MultiContextCScanDataConfiguration> MultiContextCScanDatas { get; private set; }
        public List<MultiContextCScanEnvelopeConfiguration> MultiContextEnvelopeCScanDatas { get; private set; }
        public List<TotalFocusingMethodEndScanDataConfiguration> TotalFocusingMethodEndScanDatas { get; private set; }
        public List<TotalFocusingMethodTopScanDataConfiguration> TotalFocusingMethodTopScanDatas { get; private set; }
        public List<TotalFocusingMethodSideScanDataConfiguration> TotalFocusingMethodSideScanDatas { get; private set; }
        public List<BScanConfiguration> BScans { get; private set; }
        public List<GateWindowConfiguration> GateWindows { get; private set; }
        public List<AlarmConfiguration> AlarmConfigurations { get; private set; }
        public EncoderConfiguration EncoderConfiguration { get; private set; }
        /// <summary>
        /// Public fields rather than properties. The Get methods copy them at the time of the call,
        /// so reassigning them here later does not reach copies made earlier.
        /// </summary>
        public uint CycleFrequencyInHertz;
        public BusinessCycleDataHandler CycleHandler;

        /// <summary>
        /// Builds a new list on every call, with end, then side, then top configurations; adding to
        /// the result does not change this object.
        /// </summary>
        public List<ITotalFocusingMethodScanConfiguration> TotalFocusingMethodScanConfigurations()
        {
            var tfmConfigurations = new List<ITotalFocusingMethodScanConfiguration>();
            tfmConfigurations.AddRange(TotalFocusingMethodEndScanDatas);
            tfmConfigurations.AddRange(TotalFocusingMethodSideScanDatas);
            tfmConfigurations.AddRange(TotalFocusingMethodTopScanDatas);
            return tfmConfigurations;
        }

        /// <summary>
        /// Builds a new list on every call, with B-scans, then A-scan formations, then
        /// multi-context C-scans.
        /// </summary>
        public List<IPhaseArrayConfiguration> PhaseArrayConfigurations()
        {
            var phaseArrayConfigurations = new List<IPhaseArrayConfiguration>();
            phaseArrayConfigurations.AddRange(BScans);
            phaseArrayConfigurations.AddRange(AScanFormations);
            phaseArrayConfigurations.AddRange(MultiContextCScanDatas);
            return phaseArrayConfigurations;
        }

        /// <summary>
        /// Builds the combined list only to count it, so each call allocates.
        /// </summary>
        public bool IsTFMPresent() => TotalFocusingMethodScanConfigurations().Count > 0;

        public bool IsPaPresent() => PhaseArrayConfigurations().Count > 0;

        public bool IsBScanPresent() => BScans.Count > 0;

        public bool IsMultiContextCScanPresent() => MultiContextCScanDatas.Count > 0;

        /// <summary>
        /// Sorts every configuration under the group its GroupDataID names (an envelope, whose
        /// GroupDataID is its data id, under its source groups). Each group found gets all its
        /// lists, empty where it has no configuration of that kind.
        /// </summary>
        internal IReadOnlyDictionary<uint, ByGroupConfigurations> MergeConfigurationsByGroup()
        {
            // Group ids come from every kind except alarms. Int-typed ids are cast to uint, so a
            // negative id becomes a large group number. Distinct keeps each id once.
            var groupIds = SingleContextAScans.Select(c => (uint)c.GroupDataID)
                .Concat(SingleContextCScanDatas.Select(c => (uint)c.GroupDataID))
                .Concat(BoxGateDatas.Select(c => (uint)c.GroupDataID))
                .Concat(BScans.Select(c => c.GroupDataID))
                .Concat(AScanFormations.Select(c => c.GroupDataID))
                .Concat(MultiContextCScanDatas.Select(c => c.GroupDataID))
                .Concat(MultiContextEnvelopeCScanDatas.SelectMany(c => c.SourceContextGroups))
                .Concat(TotalFocusingMethodEndScanDatas.Select(c => (uint)c.GroupDataID))
                .Concat(TotalFocusingMethodTopScanDatas.Select(c => (uint)c.GroupDataID))
                .Concat(TotalFocusingMethodSideScanDatas.Select(c => (uint)c.GroupDataID))
                .Concat(GateWindows.Select(c => (uint)c.GroupDataID))
                .Distinct();

            // Every list is scanned once for each group, so the cost grows with groups times
            // configurations. An envelope goes into every group in its SourceContextGroups:
            // sources {1, 2} put it under both group 1 and group 2, and an envelope with no
            // sources ends up in no group.
            return groupIds.ToDictionary(groupId => groupId, groupId => new ByGroupConfigurations
            {
                GroupId = groupId,
                SingleContextAScans = SingleContextAScans.Where(c => (uint)c.GroupDataID == groupId).ToList(),
                SingleContextCScanDatas = SingleContextCScanDatas.Where(c => (uint)c.GroupDataID == groupId).ToList(),
                BoxGateDatas = BoxGateDatas.Where(c => (uint)c.GroupDataID == groupId).ToList(),
                SingleContextBScans = BScans.Where(c => c.GroupDataID == groupId).ToList(),
                AScanFormations = AScanFormations.Where(c => c.GroupDataID == groupId).ToList(),
                MultiContextCScanDatas = MultiContextCScanDatas.Where(c => c.GroupDataID == groupId).ToList(),
                MultiContextEnvelopeCScanDatas = MultiContextEnvelopeCScanDatas.Where(c => c.SourceContextGroups.Contains(groupId)).ToList(),
                TotalFocusingMethodEndScanDatas = TotalFocusingMethodEndScanDatas.Where(c => (uint)c.GroupDataID == groupId).ToList(),
                TotalFocusingMethodTopScanDatas = TotalFocusingMethodTopScanDatas.Where(c => (uint)c.GroupDataID == groupId).ToList(),
                TotalFocusingMethodSideScanDatas = TotalFocusingMethodSideScanDatas.Where(c => (uint)c.GroupDataID == groupId).ToList(),
                GateWindows = GateWindows.Where(c => (uint)c.GroupDataID == groupId).ToList(),
            });
        }

        /// <summary>
        /// The merged configurations in the order of their groups in the list; groups the list
        /// does not hold come last.
        /// </summary>
        internal IReadOnlyList<ByGroupConfigurations> GetGroupOrderedListOfConfigurations(IContextGroupList contextGroups)
        {
            // Each group's position in this list is its sort key. With groups [5, 3], group 3's
            // bucket comes second; a group missing from the list gets int.MaxValue and sorts last.
            // OrderBy is stable, so ties keep the order in which the dictionary enumerates them.
            List<uint> groupIds = contextGroups.Select(group => group.ID).ToList();
            return MergeConfigurationsByGroup().Values
                .OrderBy(configurations => groupIds.Contains(configurations.GroupId) ? groupIds.IndexOf(configurations.GroupId) : int.MaxValue)
                .ToList();
        }

        /// <summary>
        /// Every list starts empty and not null, which the presence checks and the grouping rely
        /// on.
        /// </summary>
        public DataConfiguration()
        {
            SingleContextAScans = new List<SingleContextAScanConfiguration>();
            SingleContextCScanDatas = new List<SingleContextCScanDataConfiguration>();
            BoxGateDatas = new List<BoxGateDataConfiguration>();
            AScanFormations = new List<AScanFormationConfiguration>();
            MultiContextCScanDatas = new List<MultiContextCScanDataConfiguration>();
            MultiContextEnvelopeCScanDatas = new List<MultiContextCScanEnvelopeConfiguration>();
            TotalFocusingMethodEndScanDatas = new List<TotalFocusingMethodEndScanDataConfiguration>();
            TotalFocusingMethodTopScanDatas = new List<TotalFocusingMethodTopScanDataConfiguration>();
            TotalFocusingMethodSideScanDatas = new List<TotalFocusingMethodSideScanDataConfiguration>();
            BScans = new List<BScanConfiguration>();
            GateWindows = new List<GateWindowConfiguration>();
            AlarmConfigurations = new List<AlarmConfiguration>();

            EncoderConfiguration = new EncoderConfiguration();
        }

        /// <summary>
        /// Returns a new object that shares every list and the encoder settings with this one,
        /// except BScans, which is a new empty list. The copy therefore sees no B-scans, and a
        /// B-scan added to it does not reach this object. Items added to any shared list through
        /// either object appear in both.
        /// </summary>
        public DataConfiguration GetMultiContextCScanConfiguration()
        {
            var configuration = new DataConfiguration
            {
                SingleContextAScans = SingleContextAScans,
                SingleContextCScanDatas = SingleContextCScanDatas,
                BoxGateDatas = BoxGateDatas,
                AScanFormations = AScanFormations,
                MultiContextCScanDatas = MultiContextCScanDatas,
                MultiContextEnvelopeCScanDatas = MultiContextEnvelopeCScanDatas,
                TotalFocusingMethodEndScanDatas = TotalFocusingMethodEndScanDatas,
                TotalFocusingMethodTopScanDatas = TotalFocusingMethodTopScanDatas,
                TotalFocusingMethodSideScanDatas = TotalFocusingMethodSideScanDatas,
                EncoderConfiguration = EncoderConfiguration,
                CycleHandler = CycleHandler,
                CycleFrequencyInHertz = CycleFrequencyInHertz,
                BScans = new List<BScanConfiguration>(),
                GateWindows = GateWindows,
                AlarmConfigurations = AlarmConfigurations,
            };
            return configuration;
        }

        /// <summary>
        /// Returns this same object and not a copy, so a change made through the result changes
        /// this configuration.
        /// </summary>
        public DataConfiguration GetTfmConfiguration()
        {
            return this;
        }

        /// <summary>
        /// The counterpart of GetMultiContextCScanConfiguration: multi-context C-scans are replaced
        /// by a new empty list, while the B-scans and everything else stay shared.
        /// </summary>
        public DataConfiguration GetBScanConfiguration()
        {
            var configuration = new DataConfiguration
            {
                SingleContextAScans = SingleContextAScans,
                SingleContextCScanDatas = SingleContextCScanDatas,
                BoxGateDatas = BoxGateDatas,
                AScanFormations = AScanFormations,
                MultiContextCScanDatas = new List<MultiContextCScanDataConfiguration>(),
                MultiContextEnvelopeCScanDatas = MultiContextEnvelopeCScanDatas,
                TotalFocusingMethodEndScanDatas = TotalFocusingMethodEndScanDatas,
                TotalFocusingMethodTopScanDatas = TotalFocusingMethodTopScanDatas,
                TotalFocusingMethodSideScanDatas = TotalFocusingMethodSideScanDatas,
                EncoderConfiguration = EncoderConfiguration,
                CycleHandler = CycleHandler,
                CycleFrequencyInHertz = CycleFrequencyInHertz,
                BScans = BScans,
                GateWindows = GateWindows,
                AlarmConfigurations = AlarmConfigurations,
            };
            return configuration;
        }

        /// <summary>
        /// The encoder settings, cycle frequency and handler are not cleared here. Copies made by
        /// the Get methods share the lists, so clearing also empties them in those copies.
        /// </summary>
        public void Clear()
        {
            SingleContextAScans.Clear();
            SingleContextCScanDatas.Clear();
            BoxGateDatas.Clear();
            AScanFormations.Clear();
            MultiContextCScanDatas.Clear();
            MultiContextEnvelopeCScanDatas.Clear();
            TotalFocusingMethodEndScanDatas.Clear();
            TotalFocusingMethodTopScanDatas.Clear();
            TotalFocusingMethodSideScanDatas.Clear();
            BScans.Clear();
            GateWindows.Clear();
            AlarmConfigurations.Clear();
        }
    }
}
