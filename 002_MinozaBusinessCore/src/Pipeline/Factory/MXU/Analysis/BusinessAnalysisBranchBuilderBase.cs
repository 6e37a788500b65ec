/*
 * Builds the analysis-mode pipeline branches for one data configuration as trees of configuration
 * nodes. CreateBranch checks that a branch is wanted, resets the owned resources, and merges the
 * configurations by group. A single group, or no group at all, gets one branch; several groups get
 * one cycle branch each. Each branch is a GPU branch, or a data-layer chain from a derived class
 * wrapped in a data-flow switch. The builder keeps the switches, the disposables and the created
 * outputs it produced, and it shares the switches and GPU buffer settings with the caller's
 * PipelineFlowSwitches.
 */
using BaseUtil.Net.Id;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Pipeline.Factory.GpuNode;
using Minoza.BusinessCore.Utils;
using IActivatable = Minoza.BusinessCore.Utils.IActivatable;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawData;
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Disposable;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Analysis
{
    /// <summary>
    /// Base for analysis branch builders. Derived classes decide which branches are needed, build
    /// the group-specific data-layer chains and set Frequency, which picks the pipeline type of
    /// every switch.
    /// </summary>
    internal abstract class BusinessAnalysisBranchBuilderBase : IDisposable
    {
        protected const bool UseDataComponentPatchPositionForEncoderReadings = true;

        /// <summary>
        /// Holds what this builder must release: the GPU configuration registered at construction
        /// and after each GPU branch, plus whatever derived classes add through AddDisposable or
        /// AddDisposables.
        /// </summary>
        private readonly DisposableComposite _disposableResources;
        /// <summary>
        /// Collects one activatable adapter per switch node built. Callers reach it through
        /// ActivatableBranches.
        /// </summary>
        private readonly Minoza.BusinessCore.Utils.ActivatableComposite _activatableBranches;
        private readonly IDataArea _dataArea;
        /// <summary>
        /// Caller-owned list passed to the latest CreateBranch call. It stays null until that first
        /// call, so AddDataComponentCreatedOutput and the cycle-branch methods work only during or
        /// after CreateBranch.
        /// </summary>
        private IList<IWritableDataDestination> _createdOutputs;

        public Minoza.BusinessCore.Data.Process.DataClearableComposite ClearableResources { get; }
        public IIdGenerator<uint> SoftIdGenerator { get; }
        public List<IDataPublisher> DataPublishers { get; }
        public IActivatable ActivatableBranches => _activatableBranches;

        private GpuNodeBuilder GpuNodeBuilder { get; }

        protected IContextGroupList ContextGroups { get; }
        protected IReadOnlyList<Group> DataLayerGroups { get; }
        protected IContextIdConverter ContextIdConverter { get; }
        protected IRawCycleFile SourceFile { get; }

        /// <summary>
        /// Always Analysis. It is passed to every GPU branch this builder creates.
        /// </summary>
        public CreationMode Mode => CreationMode.Analysis;
        /// <summary>
        /// Read by DataLayerPipelineType to choose the PipelineType of each switch node.
        /// </summary>
        protected abstract uint Frequency { get; }

        /// <summary>
        /// Per-group test used in the multi-group path; a group for which it returns false gets no
        /// branch.
        /// </summary>
        protected abstract bool IsBranchNeeded(ByGroupConfigurations byGroupConfiguration);
        /// <summary>
        /// Gate for CreateBranch: when it returns false, CreateBranch throws before any other work.
        /// </summary>
        protected abstract bool GetIsBranchNeeded(DataConfiguration dataConfiguration);
        /// <summary>
        /// Checked before the historical test, so a configuration that needs both gets the cycle
        /// branch. It is called twice while a single-group branch is built, and both calls must
        /// return the same answer.
        /// </summary>
        protected abstract bool GetIsCycleBranchNeeded(DataConfiguration dataConfiguration);
        protected abstract bool IsHistoricalBranchNeeded(DataConfiguration dataConfiguration);

        /// <summary>
        /// Builds a phased-array chain and reports its data type. Item1 is the head node handed
        /// back to the caller or placed under a switch; Item2 is the node that receives the cycle
        /// output node as a child.
        /// </summary>
        protected abstract Tuple<ConfigurationNode, ConfigurationNode>
            CreatePhasedArrayGroupDataLayerChain(ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration,
                PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, out PipelineFlowSwitches.BranchDataType branchDataType);

        /// <summary>
        /// Same contract as the phased-array chain, for total-focusing-method groups; the box gate
        /// is the first entry of BoxGateDatas, or null.
        /// </summary>
        protected abstract Tuple<ConfigurationNode, ConfigurationNode>
            CreateTotalFocusingMethodGroupDataLayerChain(ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration,
                TotalFocusingMethodContextGroup totalFocusingMethodContextGroup, BoxGateDataConfiguration boxGateConfiguration,
                out PipelineFlowSwitches.BranchDataType branchDataType);

        /// <summary>
        /// Called once for each cycle output created, after its chain is built and before the
        /// output node is attached to the chain.
        /// </summary>
        protected abstract void AddCycleOutputs(BusinessCycleOutputs businessCycleOutputs);

        /// <summary>
        /// contextIdConverter and contextGroups must not be null. softIdGenerator and
        /// dataLayerGroups may be left null. derivedName names the activatable composite.
        /// </summary>
        protected BusinessAnalysisBranchBuilderBase(IContextGroupList contextGroups, IDataArea dataArea, IRawCycleFile sourceFile,
            IContextIdConverter contextIdConverter, string derivedName, IIdGenerator<uint> softIdGenerator = null, IReadOnlyList<Group> dataLayerGroups = null)
        {
            contextIdConverter.ThrowIfNull(nameof(contextIdConverter));
            contextGroups.ThrowIfNull(nameof(contextGroups));
            _dataArea = dataArea;
            SourceFile = sourceFile;
            ContextGroups = contextGroups;
            ContextIdConverter = contextIdConverter;
            SoftIdGenerator = softIdGenerator;
            DataLayerGroups = dataLayerGroups;
            _disposableResources = new DisposableComposite();
            ClearableResources = new Minoza.BusinessCore.Data.Process.DataClearableComposite();
            // The GPU builder shares the converter and groups, and its current registered
            // configuration is placed in the disposables right away.
            GpuNodeBuilder = new GpuNodeBuilder(ContextIdConverter, ContextGroups, DataLayerGroups);
            _disposableResources.Add(GpuNodeBuilder.RegisteredGpuConfiguration);
            _activatableBranches = new ActivatableComposite(derivedName);
            DataPublishers = new List<IDataPublisher>();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the disposable composite is released here; the clearable and activatable composites
        /// are not disposed by this class. When disposing is false, nothing is done.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) return;
            _disposableResources.Dispose();
        }

        /// <summary>
        /// Returns zero or one node for zero or one groups, and one switch node per kept group when
        /// there are several. A GPU path yields a single node in every case. Each call replaces the
        /// stored output list and resets the disposables first.
        /// </summary>
        public IEnumerable<ConfigurationNode> CreateBranch(DataConfiguration dataConfiguration, IList<IWritableDataDestination> createdOutputs, PipelineFlowSwitches pipelineFlowSwitches)
        {
            EnsureBranchNeeded(dataConfiguration);
            Clear();
            _createdOutputs = createdOutputs;

            IReadOnlyDictionary<uint, ByGroupConfigurations> byGroupConfigurations = dataConfiguration.MergeConfigurationsByGroup();
            // With several groups, the configurations are re-read in the order of ContextGroups,
            // so the branches come back in group order and not in dictionary order.
            if (byGroupConfigurations.Count > 1)
            {
                IReadOnlyList<ByGroupConfigurations> groupOrderedByGroupConfigurationsCollection =
                    dataConfiguration.GetGroupOrderedListOfConfigurations(ContextGroups);
                return CreateMultiGroupBranches(dataConfiguration, groupOrderedByGroupConfigurationsCollection, pipelineFlowSwitches);
            }
            else
            {
                ConfigurationNode branch;
                if (byGroupConfigurations.Count == 1)
                {
                    branch = CreateSingleGroupBranch(dataConfiguration, byGroupConfigurations.Values.First(), pipelineFlowSwitches);
                }
                else // (byGroupConfigurations.Count == 0)
                {
                    // With no group-specific configuration, the first context group is used with
                    // an otherwise empty ByGroupConfigurations. ContextGroups must hold at least
                    // one group here.
                    uint unlimitedAcceptedGroupIndex = ContextGroups.First().ID;
                    var byGroupConfig = new ByGroupConfigurations { GroupId = unlimitedAcceptedGroupIndex };
                    branch = CreateSingleGroupBranch(dataConfiguration, byGroupConfig, pipelineFlowSwitches);
                }

                var branchCollection = new List<ConfigurationNode>();
                // A null branch is left out, so the caller may get an empty list.
                if (branch is not null)
                {
                    branchCollection.Add(branch);
                }
                return branchCollection;
            }
        }

        /// <summary>
        /// Records an output in the caller's list from the latest CreateBranch call.
        /// </summary>
        protected void AddDataComponentCreatedOutput(IWritableDataDestination writableDataDesitation)
        {
            _createdOutputs.Add(writableDataDesitation);
        }

        protected void AddDisposable(IDisposable disposable)
        {
            _disposableResources.Add(disposable);
        }

        protected void AddDisposables(IEnumerable<IDisposable> disposables)
        {
            _disposableResources.AddRange(disposables);
        }

        protected void AddClearable(IDataClearable clearable)
        {
            ClearableResources.Add(clearable);
        }

        /// <summary>
        /// Maps the first and last context of a phased-array group through ContextIdConverter into
        /// data-component ids. For example, a group whose contexts run from FirstContextId to
        /// LastContextId yields the converted pair (first, last), in that order.
        /// </summary>
        protected Tuple<uint, uint> GetDataLayerContextIdRange(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
        {
            IContextCollection contextCollection = phasedArrayConventionalContextGroup.ContextCollection;
            var contextId = new ContextIdentifier
            {
                GroupId = phasedArrayConventionalContextGroup.ID,
                ContextId = contextCollection.FirstContextId
            };
            uint dataLayerContextIdFirst = ContextIdConverter.ToDataComponent(contextId);
            var lastContextId = new ContextIdentifier
            {
                GroupId = phasedArrayConventionalContextGroup.ID,
                ContextId = contextCollection.LastContextId
            };
            uint dataLayerContextIdLast = ContextIdConverter.ToDataComponent(lastContextId);
            return Tuple.Create(dataLayerContextIdFirst, dataLayerContextIdLast);
        }

        /// <summary>
        /// Throws InvalidOperationException when the derived class reports that this configuration
        /// needs no branch.
        /// </summary>
        private void EnsureBranchNeeded(DataConfiguration dataConfiguration)
        {
            if (!GetIsBranchNeeded(dataConfiguration))
            {
                throw new InvalidOperationException("Should not call CreateBranch on this instance : it is useless.");
            }
        }

        private void Clear()
        {
            // Clear all the resources: this factory can be used twice for analysis (initialization-process && document-update)
            _disposableResources.Clear();
            // This runs at the start of every CreateBranch, before any new resource is added, so
            // resources from a previous call are released first.
            _disposableResources.Dispose();
        }

        /// <summary>
        /// A GPU branch replaces the whole CPU path. Otherwise a cycle or historical chain is built
        /// and wrapped in a switch node, and the rest of the method decides whether the caller gets
        /// the switch node or the bare chain.
        /// </summary>
        private ConfigurationNode CreateSingleGroupBranch(DataConfiguration dataConfiguration, ByGroupConfigurations byGroupConfigurations,
            PipelineFlowSwitches pipelineFlowSwitches)
        {
            if (FactoryUtilities.IsGpuBranchNeeded(dataConfiguration))
            {
                ConfigurationNode branch = GpuNodeBuilder
                    .CreatePhasedArrayGpuBranch(_dataArea, dataConfiguration, dataConfiguration.EncoderConfiguration, Mode, SourceFile).Item1;
                // The GPU buffer settings are copied to the shared switches, and the new
                // registered configuration is queued for disposal; the same three steps appear in
                // every GPU path of this class.
                pipelineFlowSwitches.GpuBufferConfiguration = GpuNodeBuilder.RegisteredGpuConfiguration.GpuBufferConfiguration;
                _disposableResources.Add(GpuNodeBuilder.RegisteredGpuConfiguration);
                return branch;
            }
            else
            {
                PipelineFlowSwitches.BranchDataType nodeDataType;
                ConfigurationNode cycleOrHistoricalBranch;

                if (GetIsCycleBranchNeeded(dataConfiguration))
                {
                    cycleOrHistoricalBranch = CreateSingleGroupCycleBranch(dataConfiguration, byGroupConfigurations, out nodeDataType);
                }
                else if (IsHistoricalBranchNeeded(dataConfiguration))
                {
                    cycleOrHistoricalBranch = CreateSingleGroupHistoricalBranch(dataConfiguration, byGroupConfigurations, pipelineFlowSwitches, out nodeDataType);
                }
                else
                {
                    throw new InvalidOperationException("No cycle or business configuration found");
                }

                // The switch starts enabled, and its pipeline type comes from Frequency and the
                // data type returned by the chain builder.
                var switchConfiguration = new DataFlowSwitchConfiguration(DataLayerPipelineType(nodeDataType), enableInitialValue: true);
                ConfigurationNode switchNode = new ConfigurationNode(switchConfiguration);
                switchNode.Add(cycleOrHistoricalBranch);

                var activatableSwitch = new DataFlowSwitchActivatableAdapter(switchConfiguration, nodeDataType);
                // The adapter is added to the activatable composite even when the bare chain is
                // returned below, in which case the switch node itself is not used.
                _activatableBranches.Add(activatableSwitch);

                // A cycle branch always returns the switch node, registered as the cycle switch of
                // this group.
                if (GetIsCycleBranchNeeded(dataConfiguration))
                {
                    pipelineFlowSwitches.AddCycleBranchSwitchForGroup(byGroupConfigurations.GroupId, nodeDataType, activatableSwitch);
                    return switchNode;
                }
                // A historical branch is switched only without the new C-scan. With B-scans and no
                // multi-context C-scan it returns the bare chain and registers no switch; with the
                // new C-scan it falls through and also returns the bare chain.
                if (IsHistoricalBranchNeeded(dataConfiguration) && !FactoryUtilities.IsNewCscanPresent(dataConfiguration))
                {
                    if (dataConfiguration.BScans.Any() && !dataConfiguration.IsMultiContextCScanPresent()) //zone scan processed during scan
                    {
                        return cycleOrHistoricalBranch;
                    }
                    pipelineFlowSwitches.AddHistoricalBranchSwitchForGroup(byGroupConfigurations.GroupId, nodeDataType, activatableSwitch);
                    return switchNode;
                }
                return cycleOrHistoricalBranch;
            }
        }

        private ConfigurationNode CreateSingleGroupCycleBranch(DataConfiguration dataConfiguration, ByGroupConfigurations byGroupConfigurations,
            out PipelineFlowSwitches.BranchDataType branchDataType)
        {
            // The output is recorded in the caller's list before the chain exists, then attached
            // under the chain's tail node.
            var businessCycleOutputs = new BusinessCycleOutputs(dataConfiguration.CycleHandler);
            _createdOutputs.Add(businessCycleOutputs);
            ConfigurationNode businessCycleOutputNode = businessCycleOutputs.CreateOutputNode();

            // Phased-array groups are tried before total-focusing-method groups; a group id
            // matching neither throws.
            if (ContextGroups.TryGetContextGroup(byGroupConfigurations.GroupId, out PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup))
            {
                Tuple<ConfigurationNode, ConfigurationNode> firstNodes = CreatePhasedArrayGroupDataLayerChain(byGroupConfigurations,
                    dataConfiguration.EncoderConfiguration, phasedArrayConventionalContextGroup, out branchDataType);
                AddCycleOutputs(businessCycleOutputs);
                firstNodes.Item2.Add(businessCycleOutputNode);
                return firstNodes.Item1;
            }

            if (ContextGroups.TryGetContextGroup(byGroupConfigurations.GroupId, out TotalFocusingMethodContextGroup totalFocusingMethodContextGroup))
            {
                BoxGateDataConfiguration boxGateDataConfiguration = dataConfiguration.BoxGateDatas?.FirstOrDefault();
                Tuple<ConfigurationNode, ConfigurationNode> firstNodes =
                    CreateTotalFocusingMethodGroupDataLayerChain(byGroupConfigurations, dataConfiguration.EncoderConfiguration,
                        totalFocusingMethodContextGroup, boxGateDataConfiguration, out branchDataType);
                AddCycleOutputs(businessCycleOutputs);
                firstNodes.Item2.Add(businessCycleOutputNode);
                return firstNodes.Item1;
            }

            throw new InvalidOperationException("Unknown group type");
        }

        /// <summary>
        /// Unlike the cycle branch, no cycle output is created or attached; only the chain head is
        /// returned.
        /// </summary>
        private ConfigurationNode CreateSingleGroupHistoricalBranch(DataConfiguration dataConfiguration, ByGroupConfigurations byGroupConfigurations,
            PipelineFlowSwitches pipelineFlowSwitches, out PipelineFlowSwitches.BranchDataType branchDataType)
        {
            // If historical data computed using new C-scan historical extraction, avoid building of 'Historical' path 
            if (dataConfiguration.BScans.Any() || FactoryUtilities.IsNewCscanPresent(dataConfiguration))
            {
                // The GPU branch has no data-layer data type, so Undefined is reported. The caller
                // then builds a switch whose pipeline type comes from Frequency and Undefined.
                branchDataType = PipelineFlowSwitches.BranchDataType.Undefined;
                ConfigurationNode branch = GpuNodeBuilder
                    .CreatePhasedArrayGpuBranch(_dataArea, dataConfiguration, dataConfiguration.EncoderConfiguration, Mode, SourceFile).Item1;
                _disposableResources.Add(GpuNodeBuilder.RegisteredGpuConfiguration);
                pipelineFlowSwitches.GpuBufferConfiguration = GpuNodeBuilder.RegisteredGpuConfiguration.GpuBufferConfiguration;
                return branch;
            }
            if (ContextGroups.TryGetContextGroup(byGroupConfigurations.GroupId, out PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup))
            {
                return CreatePhasedArrayGroupDataLayerChain(byGroupConfigurations,
                    dataConfiguration.EncoderConfiguration, phasedArrayConventionalContextGroup, out branchDataType).Item1;
            }

            if (ContextGroups.TryGetContextGroup(byGroupConfigurations.GroupId, out TotalFocusingMethodContextGroup totalFocusingMethodContextGroup))
            {
                BoxGateDataConfiguration boxGateDataConfiguration = dataConfiguration.BoxGateDatas?.FirstOrDefault();
                return CreateTotalFocusingMethodGroupDataLayerChain(byGroupConfigurations, dataConfiguration.EncoderConfiguration,
                    totalFocusingMethodContextGroup, boxGateDataConfiguration, out branchDataType).Item1;
            }
            throw new InvalidOperationException("Unknown group type");
        }

        /// <summary>
        /// Only cycle branches are built for several groups; when no cycle branch is needed, the
        /// result is an empty list.
        /// </summary>
        private List<ConfigurationNode> CreateMultiGroupBranches(DataConfiguration dataConfiguration,
            IReadOnlyList<ByGroupConfigurations> byGroupConfigurationsCollection, PipelineFlowSwitches pipelineFlowSwitches)
        {
            var branchCollection = new List<ConfigurationNode>();

            if (GetIsCycleBranchNeeded(dataConfiguration))
            {
                branchCollection.AddRange(CreateMultiGroupCycleBranches(dataConfiguration, byGroupConfigurationsCollection, pipelineFlowSwitches));
            }
            return branchCollection;
        }

        private List<ConfigurationNode> CreateMultiGroupCycleBranches(DataConfiguration dataConfiguration,
            IReadOnlyList<ByGroupConfigurations> byGroupConfigurationsCollection, PipelineFlowSwitches pipelineFlowSwitches)
        {
            var branchCollection = new List<ConfigurationNode>();

            // On the GPU path a single GPU branch covers all the groups, and no per-group switch
            // is built.
            if (FactoryUtilities.IsGpuBranchNeeded(dataConfiguration))
            {
                ConfigurationNode branch = GpuNodeBuilder
                    .CreatePhasedArrayGpuBranch(_dataArea, dataConfiguration, dataConfiguration.EncoderConfiguration, Mode, SourceFile).Item1;
                branchCollection.Add(branch);
                _disposableResources.Add(GpuNodeBuilder.RegisteredGpuConfiguration);
                pipelineFlowSwitches.GpuBufferConfiguration = GpuNodeBuilder.RegisteredGpuConfiguration.GpuBufferConfiguration;
                return branchCollection;
            }

            foreach (ByGroupConfigurations byGroupConfigurations in byGroupConfigurationsCollection)
            {
                // The cycle output is created before the skip check below, so a skipped group's
                // output is dropped without being recorded.
                var businessCycleOutputs = new BusinessCycleOutputs(dataConfiguration.CycleHandler);
                ConfigurationNode businessCycleOutputNode = businessCycleOutputs.CreateOutputNode();

                ByGroupConfigurations workingByGroupConfiguration = byGroupConfigurations;
                if (IsNecessaryToAbortBranchCreationFor(byGroupConfigurations))
                {
                    continue;
                }
                // A group that passes the needed check but is not found in ContextGroups stops the
                // whole build with an exception naming its id.
                if (!ContextGroups.TryGetContextGroup(workingByGroupConfiguration.GroupId, out IContextGroup genericGroup))
                {
                    throw new InvalidOperationException(string.Format("Unable to get group with id {0}", workingByGroupConfiguration.GroupId));
                }

                Tuple<ConfigurationNode, ConfigurationNode> firstNodes;
                BoxGateDataConfiguration boxGateDataConfiguration = dataConfiguration.BoxGateDatas?.FirstOrDefault();

                PipelineFlowSwitches.BranchDataType branchDataType;
                firstNodes = CreateGroupDataLayerChain(workingByGroupConfiguration, dataConfiguration.EncoderConfiguration,
                    boxGateDataConfiguration, genericGroup, out branchDataType);

                // Each group gets its own enabled switch, registered both in the activatable
                // composite and as the cycle switch for its group id.
                var switchConfiguration = new DataFlowSwitchConfiguration(DataLayerPipelineType(branchDataType), enableInitialValue: true);
                ConfigurationNode switchNode = new ConfigurationNode(switchConfiguration);
                switchNode.Add(firstNodes.Item1);
                var activatableSwitch = new DataFlowSwitchActivatableAdapter(switchConfiguration, branchDataType);
                _activatableBranches.Add(activatableSwitch);
                pipelineFlowSwitches.AddCycleBranchSwitchForGroup(byGroupConfigurations.GroupId, branchDataType, activatableSwitch);

                branchCollection.Add(switchNode);
                // The cycle output node hangs under the chain's tail, and the output is recorded
                // and handed to AddCycleOutputs, in the same order as in the single-group case.
                firstNodes.Item2.Add(businessCycleOutputNode);
                AddDataComponentCreatedOutput(businessCycleOutputs);
                AddCycleOutputs(businessCycleOutputs);
            }

            return branchCollection;
        }

        /// <summary>
        /// Returns the negation of IsBranchNeeded for the group.
        /// </summary>
        private bool IsNecessaryToAbortBranchCreationFor(ByGroupConfigurations byGroupConfigurations)
        {
            if (!IsBranchNeeded(byGroupConfigurations))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dispatches on the runtime type of the group. The box gate is passed only to the
        /// total-focusing-method builder, and any other group type throws.
        /// </summary>
        private Tuple<ConfigurationNode, ConfigurationNode> CreateGroupDataLayerChain(ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration, BoxGateDataConfiguration boxGateDataConfiguration, IContextGroup genericGroup,
            out PipelineFlowSwitches.BranchDataType branchDataType)
        {
            if (genericGroup is PhasedArrayConventionalContextGroup phasedArrayContextGroup)
            {
                return CreatePhasedArrayGroupDataLayerChain(byGroupConfigurations, encoderConfiguration, phasedArrayContextGroup, out branchDataType);
            }

            if (genericGroup is TotalFocusingMethodContextGroup tfmContextGroup)
            {
                return CreateTotalFocusingMethodGroupDataLayerChain(byGroupConfigurations, encoderConfiguration, tfmContextGroup, boxGateDataConfiguration, out branchDataType);
            }

            throw new InvalidOperationException("Unknown group type");
        }

        /// <summary>
        /// Maps Frequency to a pipeline type. Only the value 5 also uses the data type: with
        /// Frequency 5 and MinimumThicknessReadings the result is BusinessB, and any other data
        /// type gives BusinessA. Frequencies 20, 60 and uint.MaxValue ignore the data type, and any
        /// other value gives NotDefined.
        /// </summary>
        private PipelineType DataLayerPipelineType(PipelineFlowSwitches.BranchDataType branchDataType)
        {
            switch (Frequency)
            {
                case 5:
                    return branchDataType == PipelineFlowSwitches.BranchDataType.MinimumThicknessReadings
                        ? PipelineType.BusinessB
                        : PipelineType.BusinessA;

                case 20:
                    return PipelineType.Volumetry;                    
                case 60:
                    return PipelineType.DelayedBusinessTask5;

                case uint.MaxValue:
                    return PipelineType.x2DScan;

                default:
                    return PipelineType.NotDefined;
            }
        }
    }
}
