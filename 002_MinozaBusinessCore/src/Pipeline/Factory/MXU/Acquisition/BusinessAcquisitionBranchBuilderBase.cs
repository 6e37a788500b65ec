/*
 * Builds the acquisition part of a processing pipeline as trees of ConfigurationNode objects and
 * leaves the technology-specific pieces to subclasses through abstract hooks. CreateBranch is the
 * entry point. It checks that the branch is needed and resets state from a previous build. It then
 * merges the data configuration by group and builds one of three layouts: a single-group branch
 * (split into envelope and non-envelope branches when needed), a minimal branch when no group is
 * configured, or a multi-group layout joined through a paced FIFO queue. The protected Chain
 * helpers let subclasses append filters, samplers, queues and outputs, and they register anything
 * needing release in composites that Dispose and the next CreateBranch release. Dequeuer trees go
 * into OptionalPipelineTrees and writable outputs go into the caller's list as side effects of the
 * build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Id;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Pipeline.Factory.GpuNode;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawData;

using WinUtil.Net.Linq;
namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition
{
    /// <summary>
    /// Subclasses answer the "is needed" questions and build the per-group chains; this base class
    /// owns the overall layout, resource lifetime and queue naming.
    /// </summary>
    internal abstract class BusinessAcquisitionBranchBuilderBase : IDisposable
    {
        #region Fields
        /// <summary>
        /// Supplies the maximum acquisition rate used to size live queues.
        /// </summary>
        private readonly DeviceCapabilities _deviceCapabilities;
        /// <summary>
        /// Collects data clearables added by subclasses; exposed read-only through DataClearable.
        /// </summary>
        private readonly DataClearableComposite _dataClearables;
        /// <summary>
        /// Source for the AcquisitionConfigurationObserver that CreateBranch recreates on each
        /// build.
        /// </summary>
        private readonly DataComponent.IAcquisitionConfiguration _acquisitionConfiguration;
        /// <summary>
        /// Prefix for queue names and merger debug names, so the nodes of one builder can be told
        /// apart.
        /// </summary>
        private readonly string _derivedName;
        /// <summary>
        /// Holds every resource created during a build (observers, GPU configurations, filter
        /// synchronizers); disposed both at the start of each CreateBranch and in Dispose.
        /// </summary>
        private readonly DisposableComposite _disposableResources;
        /// <summary>
        /// Passed to the GPU node builder whenever a GPU branch is created.
        /// </summary>
        private readonly IDataArea _dataArea;
        /// <summary>
        /// The caller's list captured by CreateBranch; AddDataComponentCreatedOutput appends to it,
        /// so it must be set before any output is chained.
        /// </summary>
        private IList<IWritableDataDestination> _createdOutputs;
        #endregion


        /// <summary>
        /// Dequeue mode for paced queues; it is also passed to every filter node the Chain helpers
        /// create.
        /// </summary>
        protected abstract PipelineConnectionQueueConfiguration.DequeueFrequency TargetFrequency { get; }

        /// <summary>
        /// Checked by EnsureBranchNeeded; when it returns false, CreateBranch throws before
        /// touching any state.
        /// </summary>
        protected abstract bool GetIsBranchNeeded(DataConfiguration dataConfiguration);

        /// <summary>
        /// Per-group test in the multi-group cycle layout; a group for which this returns false
        /// gets no pre- or post-FIFO chain.
        /// </summary>
        protected abstract bool IsBranchNeeded(ByGroupConfigurations byGroupConfiguration);

        /// <summary>
        /// When true, single-group and multi-group builds hand the whole data configuration to the
        /// GPU node builder instead of calling the subclass group hooks, except for envelope-only
        /// branches.
        /// </summary>
        protected abstract bool IsGpuBranchNeeded(DataConfiguration dataConfiguration);

        /// <summary>
        /// Decides whether the multi-group build adds the FIFO-merged cycle branches.
        /// </summary>
        protected abstract bool GetIsCycleBranchNeeded(DataConfiguration dataConfiguration);

        /// <summary>
        /// Decides whether the multi-group build adds the historical branch, which is only produced
        /// on the GPU path.
        /// </summary>
        protected abstract bool GetIsHistoricalBranchNeeded(DataConfiguration dataConfiguration);

        /// <summary>
        /// Must return the first and last node of a group's chain before the shared FIFO; the last
        /// node is chained into the pre-FIFO merger.
        /// </summary>
        protected abstract Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupPreFifoBranch(
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup);

        /// <summary>
        /// Returns the first and last node of a group's chain after the FIFO, or null to connect
        /// the dequeuer straight to the post-FIFO merger for that group.
        /// </summary>
        protected abstract Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupPostFifoPreOutputBranch(
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup);

        protected abstract Tuple<ConfigurationNode, ConfigurationNode>
            CreateTotalFocusingMethodGroupPreFifoBranch(
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            TotalFocusingMethodContextGroup totalFocusingMethodContextGroup);

        protected abstract Tuple<ConfigurationNode, ConfigurationNode> CreateTotalFocusingMethodGroupPostFifoPreOutputBranch(
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            TotalFocusingMethodContextGroup totalFocusingMethodContextGroup);

        /// <summary>
        /// Lets a subclass add its own destinations to the cycle outputs after the base class has
        /// recorded the outputs object in the created-output list.
        /// </summary>
        protected abstract void AddCycleOutputs(BusinessCycleOutputs businessCycleOutputs);
        /// <summary>
        /// Builds the complete branch for one phased array group in single-group mode, including
        /// its outputs.
        /// </summary>
        protected abstract ConfigurationNode CreatePhasedArrayGroupBranch(
            DataConfiguration.BusinessCycleDataHandler businessCycleDataHandler,
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup);
        /// <summary>
        /// Builds the complete branch for one total focusing method group in single-group mode.
        /// </summary>
        protected abstract ConfigurationNode CreateTotalFocusingMethodGroupBranch(
            DataConfiguration.BusinessCycleDataHandler businessCycleDataHandler,
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            TotalFocusingMethodContextGroup totalFocusingMethodContextGroup);

        /// <summary>
        /// Builds GPU branches; its RegisteredGpuConfiguration is read right after each build and
        /// handed to the disposal composite.
        /// </summary>
        private GpuNodeBuilder GpuNodeBuilder { get; }

        public CreationMode Mode { get; }

        /// <summary>
        /// Extra trees, such as the dequeuer side of each queue, that must run alongside the
        /// returned branch nodes; cleared at the start of every CreateBranch.
        /// </summary>
        public List<ConfigurationTree> OptionalPipelineTrees { get; }

        /// <summary>
        /// Passed to the context filter creator in ChainContextFilter, so it should be assigned
        /// before a subclass chains context filters.
        /// </summary>
        public IIdGenerator<uint> SoftIdGenerator { get; set; }
        public IDataClearable DataClearable => _dataClearables;
        protected AcquisitionConfigurationObserver AcquisitionConfigurationObserver { get; private set; }
        protected IContextGroupList ContextGroups { get; }
        protected ITrackingContextChangedEventRaiser TrackingContextChangedEventRaiser { get; }
        protected IContextIdConverter ContextIdConverter { get; }
        protected IReadOnlyList<Group> DataLayerGroups { get; }
        /// <summary>
        /// Output rate given to the last CreateBranch; used as the paced dequeue rate and by
        /// ChainSampler.
        /// </summary>
        protected uint OutputRate { get; private set; }

        protected BusinessAcquisitionBranchBuilderBase(
            IContextGroupList contextGroups,
            IDataArea dataArea,
            IContextIdConverter contextIdConverter,
            DataComponent.IAcquisitionConfiguration acquisitionConfiguration,
            ITrackingContextChangedEventRaiser trackingContextChangedEventRaiser,
            DeviceCapabilities deviceCapabilities,
            IReadOnlyList<Group> dataLayerGroups,
            CreationMode creationMode,
            string derivedName)
        {
            // Argument checks run before any field is assigned; dataArea,
            // trackingContextChangedEventRaiser, dataLayerGroups and derivedName are stored
            // without a check.
            contextGroups.ThrowIfNull();
            contextIdConverter.ThrowIfNull();
            acquisitionConfiguration.ThrowIfNull();
            deviceCapabilities.ThrowIfNull(nameof(deviceCapabilities));
            _derivedName = derivedName;
            _dataArea = dataArea;
            _acquisitionConfiguration = acquisitionConfiguration;
            _deviceCapabilities = deviceCapabilities;
            ContextGroups = contextGroups;
            TrackingContextChangedEventRaiser = trackingContextChangedEventRaiser;
            ContextIdConverter = contextIdConverter;
            DataLayerGroups = dataLayerGroups;
            Mode = creationMode;
            // The GPU builder shares the same converter, groups and data layer groups, so its
            // context numbering matches the CPU branches.
            GpuNodeBuilder = new GpuNodeBuilder(ContextIdConverter, ContextGroups, DataLayerGroups);
            OptionalPipelineTrees = new List<ConfigurationTree>();
            _dataClearables = new DataClearableComposite();
            _disposableResources = new DisposableComposite();
        }



        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the managed path does work: the composite releases everything registered during the
        /// last build, then the observer is released through its own reference.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            _disposableResources.Dispose();
            AcquisitionConfigurationObserver?.Dispose();
        }

        #region Pubic methods

        /// <summary>
        /// Builds the branch for the given configuration and returns the root nodes the caller must
        /// attach. The order matters: the need check runs first so a wrong call leaves earlier
        /// state intact. Clear then releases the previous build's resources before a new observer
        /// is created. OutputRate and the output list are stored before any queue or output is
        /// built, because both are read during construction.
        /// </summary>
        public List<ConfigurationNode> CreateBranch(
            uint outputRate,
            DataConfiguration dataConfiguration,
            IList<IWritableDataDestination> createdOutputs)
        {
            EnsureBranchNeeded(dataConfiguration);

            Clear();

            CreateAcquisitionObserver();

            OutputRate = outputRate;
            _createdOutputs = createdOutputs;

            // Configurations keyed by group ID; the count picks the layout below.
            IReadOnlyDictionary<uint, ByGroupConfigurations> configurations = dataConfiguration.MergeConfigurationsByGroup();

            if (configurations.Count > 1) //multiple groups
            {
                // The multi-group path uses an ordered list from the context groups rather than
                // the dictionary, so branch order follows the group order.
                IReadOnlyList<ByGroupConfigurations> byGroupConfigurationsCollection =
                    dataConfiguration.GetGroupOrderedListOfConfigurations(ContextGroups);
                return CreateMultiGroupBranches(dataConfiguration, byGroupConfigurationsCollection);
            }

            ConfigurationNode configurationNode = null;
            ConfigurationNode configurationNodeEnveloppe = null;
            if (configurations.Count == 1)
            {
                // With envelope C-scan data, the single group is split into up to two branches so
                // the envelope part never goes through the GPU path.
                if (dataConfiguration.MultiContextEnvelopeCScanDatas.Count > 0)
                {
                    CreateEnvelopeAndOtherNodes(dataConfiguration, configurations, out configurationNode, out configurationNodeEnveloppe);
                }
                else
                {
                    configurationNode = CreateSingleGroupBranch(dataConfiguration, configurations.Values.First());
                }
            }
            else if (configurations.Count == 0) //Create thecontextGroup minimal to have an output
            {
                // No group has data, so a branch is still built for the first context group with
                // an empty configuration; this keeps at least one output in the pipeline.
                uint groupID = ContextGroups.First().ID;
                ByGroupConfigurations byGroupConfigurations = new ByGroupConfigurations() { GroupId = groupID };
                configurationNode = CreateSingleGroupBranch(dataConfiguration, byGroupConfigurations);
            }
            else
            {
                throw new NotSupportedException();
            }
            // Null nodes are skipped. An envelope-only configuration can yield just the envelope
            // node, which gives a list of one or two entries.
            List<ConfigurationNode> branchNodes = new List<ConfigurationNode>();
            if (configurationNode != null)
            {
                branchNodes.Add(configurationNode);
            }
            if (configurationNodeEnveloppe != null)
            {
                branchNodes.Add(configurationNodeEnveloppe);
            }
            return branchNodes;
        }

        /// <summary>
        /// Splits the single group's configuration into an envelope-free part and an envelope-only
        /// part and builds a branch for each. The envelope-free branch is built only if it has
        /// A-scan formations, single-context A-scans, single-context C-scans or TFM end-scan data.
        /// For example, a group with only envelope C-scans yields a null configurationNode and just
        /// the envelope node.
        /// </summary>
        private void CreateEnvelopeAndOtherNodes(DataConfiguration dataConfiguration,
            IReadOnlyDictionary<uint, ByGroupConfigurations> byGroupConfigurations,
            out ConfigurationNode configurationNode,
            out ConfigurationNode configurationNodeEnveloppe)
        {
            //Group definition
            ByGroupConfigurations byGroupConfiguration = byGroupConfigurations.Values.First();

            // First data configuration branch without envelope enveloppe
            ByGroupConfigurations byGroupConfigurationsWithoutEnveloppe = CreateEnvelopeFreeConfiguration(byGroupConfiguration);
            if (byGroupConfigurationsWithoutEnveloppe.AScanFormations.Count > 0 ||
                byGroupConfigurationsWithoutEnveloppe.SingleContextAScans.Count > 0 ||
                byGroupConfigurationsWithoutEnveloppe.SingleContextCScanDatas.Count > 0 ||
                byGroupConfigurationsWithoutEnveloppe.TotalFocusingMethodEndScanDatas.Count > 0)
            {
                configurationNode = CreateSingleGroupBranch(dataConfiguration, byGroupConfigurationsWithoutEnveloppe);
            }
            else
            {
                configurationNode = null;
            }

            ByGroupConfigurations byGroupConfigurationsEnvelopeOnly = CreateEnvelopeOnlyConfiguration(byGroupConfiguration);
            // The envelope flag makes CreateSingleGroupBranch skip the GPU path even when the GPU
            // is otherwise used.
            configurationNodeEnveloppe = CreateSingleGroupBranch(dataConfiguration, byGroupConfigurationsEnvelopeOnly, true);
        }

        /// <summary>
        /// Keeps only the envelope C-scans, box gates, gate windows and group ID; the gate windows
        /// are shared with the envelope-free copy.
        /// </summary>
        private static ByGroupConfigurations CreateEnvelopeOnlyConfiguration(ByGroupConfigurations byGroupConfiguration)
        {
            ByGroupConfigurations byGroupConfigurationsWithOnlyEnveloppe = new ByGroupConfigurations()
            {
                MultiContextEnvelopeCScanDatas = byGroupConfiguration.MultiContextEnvelopeCScanDatas,
                BoxGateDatas = byGroupConfiguration.BoxGateDatas,
                GateWindows = byGroupConfiguration.GateWindows,
                GroupId = byGroupConfiguration.GroupId
            };
            return byGroupConfigurationsWithOnlyEnveloppe;
        }

        /// <summary>
        /// Copies every non-envelope list by reference and replaces the envelope list with an empty
        /// one, so the source configuration is not modified.
        /// </summary>
        private static ByGroupConfigurations CreateEnvelopeFreeConfiguration(ByGroupConfigurations byGroupConfiguration)
        {
            ByGroupConfigurations byGroupConfigurationsWithoutEnveloppe = new ByGroupConfigurations()
            {
                GateWindows = byGroupConfiguration.GateWindows,
                GroupId = byGroupConfiguration.GroupId,
                AScanFormations = byGroupConfiguration.AScanFormations,
                SingleContextAScans = byGroupConfiguration.SingleContextAScans,
                SingleContextCScanDatas = byGroupConfiguration.SingleContextCScanDatas,
                MultiContextCScanDatas = byGroupConfiguration.MultiContextCScanDatas,
                TotalFocusingMethodEndScanDatas = byGroupConfiguration.TotalFocusingMethodEndScanDatas,
                MultiContextEnvelopeCScanDatas = new List<MultiContextCScanEnvelopeConfiguration>(),
            };
            return byGroupConfigurationsWithoutEnveloppe;
        }

        /// <summary>
        /// Guards CreateBranch; subclasses are expected to ask GetIsBranchNeeded before calling it.
        /// </summary>
        protected void EnsureBranchNeeded(DataConfiguration dataConfiguration)
        {
            if (!GetIsBranchNeeded(dataConfiguration))
            {
                throw new InvalidOperationException("Should not call CreateBranch on this instance : it is useless.");
            }
        }
        #endregion

        #region Single group

        /// <summary>
        /// Picks the branch type for one group. The GPU path wins unless this is an envelope
        /// branch, and it builds from the whole data configuration, not the given group. Otherwise
        /// the group ID is resolved first as a phased array group, then as a TFM group; any other
        /// type throws.
        /// </summary>
        private ConfigurationNode CreateSingleGroupBranch(
            DataConfiguration dataConfiguration,
            ByGroupConfigurations byGroupConfigurations,
            bool envelope = false)
        {
            if (IsGpuBranchNeeded(dataConfiguration) && !envelope)
            {
                ConfigurationNode result = GpuNodeBuilder.CreatePhasedArrayGpuBranch(_dataArea, dataConfiguration, dataConfiguration.EncoderConfiguration, Mode).Item1;
                // The GPU configuration registered by the builder is owned here from now on and
                // released with the other build resources.
                _disposableResources.Add(GpuNodeBuilder.RegisteredGpuConfiguration);
                return result;
            }

            if (ContextGroups.TryGetContextGroup<PhasedArrayConventionalContextGroup>(
                byGroupConfigurations.GroupId,
                out var phasedArrayConventionalContextGroup))
            {
                return CreatePhasedArrayGroupBranch(dataConfiguration.CycleHandler, byGroupConfigurations, dataConfiguration.EncoderConfiguration, phasedArrayConventionalContextGroup);
            }

            if (ContextGroups.TryGetContextGroup<TotalFocusingMethodContextGroup>(
                byGroupConfigurations.GroupId,
                out TotalFocusingMethodContextGroup tfmGroup))
            {
                return CreateTotalFocusingMethodGroupBranch(dataConfiguration.CycleHandler, byGroupConfigurations, dataConfiguration.EncoderConfiguration, tfmGroup);
            }

            throw new InvalidOperationException("Unknown group type");
        }

        #endregion

        #region Multiple group
        /// <summary>
        /// Combines cycle and historical branches, each added only when its subclass predicate
        /// allows it; with neither, the list is empty.
        /// </summary>
        private List<ConfigurationNode> CreateMultiGroupBranches(DataConfiguration dataConfiguration, IReadOnlyList<ByGroupConfigurations> byGroupConfigurationsCollection)
        {
            List<ConfigurationNode> branchNodes = new List<ConfigurationNode>();

            if (GetIsCycleBranchNeeded(dataConfiguration))
            {
                branchNodes.AddRange(CreateMultiGroupCycleBranches(dataConfiguration, byGroupConfigurationsCollection));
            }

            if (GetIsHistoricalBranchNeeded(dataConfiguration))
            {
                branchNodes.AddRange(CreateMultiGroupHistoricalBranches(dataConfiguration, byGroupConfigurationsCollection));
            }

            return branchNodes;
        }

        /// <summary>
        /// On the GPU path, all groups are handled by one GPU branch and the method returns early.
        /// Otherwise each group's pre-FIFO chain feeds one merger into a paced queue. A separate
        /// dequeuer tree reads that queue and feeds each group's post-FIFO chain into a second
        /// merger that ends in the cycle outputs. Only the heads of the pre-FIFO chains are
        /// returned; the rest is reachable through OptionalPipelineTrees.
        /// </summary>
        private List<ConfigurationNode> CreateMultiGroupCycleBranches(DataConfiguration dataConfiguration, IReadOnlyList<ByGroupConfigurations> byGroupConfigurationsCollection)
        {
            List<ConfigurationNode> branchNodes = new List<ConfigurationNode>();

            if (IsGpuBranchNeeded(dataConfiguration))
            {
                // All processing is realized into the gpu
                Tuple<ConfigurationNode, ConfigurationNode> tuple =
                    GpuNodeBuilder.CreatePhasedArrayGpuBranch(_dataArea, dataConfiguration, dataConfiguration.EncoderConfiguration,
                        Mode);
                branchNodes.Add(tuple.Item1);
                _disposableResources.Add(GpuNodeBuilder.RegisteredGpuConfiguration);
                return branchNodes;
            }

            /*
             *                                                   CpuSourceNode (GroupSelector)
             *                                                       |
             *        -----------------------------------------------------------------------------------------
             *       |                            |                                 |                          |
             *    ....                   PipelineConnectionQueue, ...           PipelineConnectionQueue     ...
             *       |                            |                                 |                          |
             *   ConfigurationNode      ConfigurationNode                      ConfigurationNode      ConfigurationNode
             *       |                            |                                 |                          |
             *     Branch{ConfigurationNode}->preFifoMergeBranch->PipelineConnectionQueue       PipelineConnectionQueue->postFifoMergeBranch->CycleOutputs
             *                             ..., ..., ...                                                           ... ... ...
             *
             * CPU RAW data  are available.
             */
            ConfigurationNode preFifoMergeNode = new ConfigurationNode(new BranchMergerConfiguration { DebugName = _derivedName + " Pre-Fifo branch merger" });
            // The queue is paced at TargetFrequency and dequeued at OutputRate, which decouples
            // acquisition speed from output speed.
            PipelineConnectionQueueConfiguration preMergePacedDataQueue = CreatePacedQueue(TargetFrequency);
            ConfigurationNode usbFifoNode = preMergePacedDataQueue.CreateOutputNode();
            preFifoMergeNode.Add(usbFifoNode);
            // The dequeuer side is a separate tree registered in OptionalPipelineTrees; post-FIFO
            // chains hang from its source node.
            ConfigurationTree dequeuerTree = CreateDequeuerTree(preMergePacedDataQueue);
            ConfigurationNode postFifoMergeNode = new ConfigurationNode(new BranchMergerConfiguration { DebugName = _derivedName + " Post - Fifo branch merger" });

            foreach (ByGroupConfigurations byGroupConfigurations in byGroupConfigurationsCollection)
            {
                // Groups this builder does not handle are left out completely, with no pre-FIFO or
                // post-FIFO part.
                if (IsNecessaryToAbortBranchCreationFor(byGroupConfigurations))
                {
                    continue;
                }

                IContextGroup genericGroup;

                // A group ID with no matching context group is a configuration error, so the build
                // stops here.
                if (!ContextGroups.TryGetContextGroup<IContextGroup>(
                    byGroupConfigurations.GroupId,
                    out genericGroup))
                {
                    throw new InvalidOperationException(
                        $"Unable to get group with id {byGroupConfigurations.GroupId}");
                }

                // Fetching, aggregation etc. There is one branch per profile
                Tuple<ConfigurationNode, ConfigurationNode> preChain = CreateMultiGroupPreFifoChain(byGroupConfigurations, dataConfiguration.EncoderConfiguration, genericGroup);
                branchNodes.Add(preChain.Item1);
                // Every group's pre-FIFO chain ends in the same merger, which makes the single
                // paced queue the join point for all groups.
                preChain.Item2.Add(preFifoMergeNode);

                Tuple<ConfigurationNode, ConfigurationNode> midChain = CreateGroupPostFifoPreOutputChain(byGroupConfigurations, dataConfiguration.EncoderConfiguration, genericGroup);

                if (midChain != null)
                {
                    dequeuerTree.SourceNode.Add(midChain.Item1);
                    midChain.Item2.Add(postFifoMergeNode);
                }
                else
                {
                    // With no post-FIFO processing for this group, data from the queue goes
                    // straight to the post-FIFO merger.
                    dequeuerTree.SourceNode.Add(postFifoMergeNode);
                }
            }

            /*Source node is an IDataSource*/

            // Output
            BusinessCycleOutputs businessCycleOutputs = new BusinessCycleOutputs(dataConfiguration.CycleHandler);
            // The outputs object is recorded in the caller's list before the subclass adds its own
            // destinations to it.
            AddDataComponentCreatedOutput(businessCycleOutputs);
            AddCycleOutputs(businessCycleOutputs);
            ConfigurationNode postMergeCyclesOutputs = businessCycleOutputs.CreateOutputNode();

            // The outputs are attached after the loop, so they sit after every group's post-FIFO
            // chain.
            postFifoMergeNode.Add(postMergeCyclesOutputs);

            return branchNodes;
        }

        /// <summary>
        /// Inverts IsBranchNeeded so the loop above can skip a group.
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
        /// Only the GPU path produces a historical branch. When IsGpuBranchNeeded is false the list
        /// stays empty and the method throws, so a subclass must not request a historical branch
        /// without GPU processing.
        /// </summary>
        private List<ConfigurationNode> CreateMultiGroupHistoricalBranches(DataConfiguration dataConfiguration, IReadOnlyList<ByGroupConfigurations> byGroupConfigurationsCollection)
        {
            List<ConfigurationNode> branchNodes = new List<ConfigurationNode>();

            if (IsGpuBranchNeeded(dataConfiguration))
            {
                // All processing is realized into the gpu
                Tuple<ConfigurationNode, ConfigurationNode> tuple =
                    GpuNodeBuilder.CreatePhasedArrayGpuBranch(_dataArea, dataConfiguration,
                        dataConfiguration.EncoderConfiguration,
                        Mode);
                branchNodes.Add(tuple.Item1);
                // Registered like the cycle GPU branch so that Clear or Dispose releases it.
                _disposableResources.Add(GpuNodeBuilder.RegisteredGpuConfiguration);
            }

            ThrowIfNoNodesWereCreated(branchNodes);

            return branchNodes;
        }

        /// <summary>
        /// Turns an empty historical branch list into an exception instead of returning nothing.
        /// </summary>
        private static void ThrowIfNoNodesWereCreated(IReadOnlyCollection<ConfigurationNode> branchNodes)
        {
            if (branchNodes.Count == 0)
            {
                throw new InvalidProgramException("I have not created any branch! What is wrong !");
            }
        }

        /// <summary>
        /// Resolves a group ID to its context group, or throws with the ID in the message.
        /// </summary>
        private IContextGroup GetGroup(ByGroupConfigurations byGroupConfigurations)
        {
            IContextGroup genericGroup;
            if (
                !ContextGroups.TryGetContextGroup<IContextGroup>(
                    byGroupConfigurations.GroupId,
                    out genericGroup))
            {
                throw new InvalidOperationException(
                    $"Unable to get group with id {byGroupConfigurations.GroupId}");
            }

            return genericGroup;
        }

        private Tuple<ConfigurationNode, ConfigurationNode> CreateNodes(DataConfiguration dataConfiguration,
            ByGroupConfigurations byGroupConfigurations, ConfigurationNode preFifoMergeNode,
            ConfigurationTree dequeuerTree, ref int modelOutputId)
        {
            var group = GetGroup(byGroupConfigurations);

            // Fetching, aggregation etc. There is one branch per profile
            return CreateMultiGroupPreFifoChain(byGroupConfigurations, dataConfiguration.EncoderConfiguration, group);
        }

        private static bool ContainsAtLeastOneLegacyMultiContextCScan(ByGroupConfigurations byGroupConfiguration)
        {
            return byGroupConfiguration.MultiContextCScanDatas.Any() &&
                   !byGroupConfiguration.MultiContextCScanDatas.First().UseDirectToGpu;
        }

        #endregion

        #region Chains utilities
        /// <summary>
        /// Registers a resource for release at the next CreateBranch or at Dispose.
        /// </summary>
        protected void AddDisposable(IDisposable disposable)
        {
            _disposableResources.Add(disposable);
        }

        protected void AddDisposables(IEnumerable<IDisposable> disposables)
        {
            _disposableResources.AddRange(disposables);
        }

        /// <summary>
        /// Adds to the composite exposed through DataClearable.
        /// </summary>
        protected void AddDataClearable(IDataClearable dataClearable)
        {
            _dataClearables.Add(dataClearable);
        }

        /// <summary>
        /// A fresh observer is created for each build; it is registered in the composite as well as
        /// stored in the property, so the next Clear releases it.
        /// </summary>
        protected void CreateAcquisitionObserver()
        {
            AcquisitionConfigurationObserver = new AcquisitionConfigurationObserver(_acquisitionConfiguration);
            AddDisposable(AcquisitionConfigurationObserver);
        }

        /// <summary>
        /// Builds the context ID set for the whole phased array group and delegates to the ID-set
        /// overload.
        /// </summary>
        protected void ChainGroupFilter(
            ConfigurationNode optionalConfigurationNodeToChainTo,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup,
            bool keepAScans,
            bool keepCScans,
            bool keepEncoders,
            out ConfigurationNode firstFilterConfigurationNode,
            out ConfigurationNode lastFilterConfigurationNode)
        {
            ISwappableIdCollection idSet = phasedArrayConventionalContextGroup.CreateDataComponentContextIdSet(ContextIdConverter);

            ChainGroupFilter(optionalConfigurationNodeToChainTo, idSet, keepAScans, keepCScans, keepEncoders, out firstFilterConfigurationNode, out lastFilterConfigurationNode);
        }

        /// <summary>
        /// Creates the group filter chain at TargetFrequency and returns its first and last nodes.
        /// The chain is attached only when a node to chain to is given; otherwise the caller must
        /// attach firstFilterConfigurationNode itself.
        /// </summary>
        protected void ChainGroupFilter(
            ConfigurationNode optionalConfigurationNodeToChainTo,
            ISwappableIdCollection idSet,            
            bool keepAScans,
            bool keepCScans,
            bool keepEncoders,
            out ConfigurationNode firstFilterConfigurationNode,
            out ConfigurationNode lastFilterConfigurationNode)
        {
            firstFilterConfigurationNode = FilterNodeCreator.CreateGroupFilter(
                idSet,
                keepAScans,
                keepCScans,
                keepEncoders,
                TargetFrequency,
                out lastFilterConfigurationNode);

            if (optionalConfigurationNodeToChainTo != null)
            {
                optionalConfigurationNodeToChainTo.Chain(firstFilterConfigurationNode);
            }
        }

        /// <summary>
        /// Creates a filter for the single context named in sourceConfiguration. The
        /// position-correction offset and SoftIdGenerator are passed to the filter creator. The
        /// filter may come with a synchronizer, which is registered for disposal when present.
        /// </summary>
        protected void ChainContextFilter(
            ConfigurationNode optionalConfigurationNodeToChainTo,
            SourceConfiguration sourceConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup,
            ushort positionCorrectionIdOffset,
            bool keepAScans,
            bool keepCScans,
            bool keepEncoders,
            out ConfigurationNode firstFilterConfigurationNode,
            out ConfigurationNode lastFilterConfigurationNode)
        {
            firstFilterConfigurationNode = FilterNodeCreator.CreateContextFilter(
                sourceConfiguration.Context,
                phasedArrayConventionalContextGroup,
                ContextIdConverter,
                SoftIdGenerator,
                positionCorrectionIdOffset,
                keepAScans,
                keepCScans,
                keepEncoders,
                TargetFrequency,
                out ContextFilterSynchronizer soloCorrector,
                out lastFilterConfigurationNode);

            if (soloCorrector != null)
            {
                AddDisposable(soloCorrector);
            }

            if (optionalConfigurationNodeToChainTo != null)
            {
                optionalConfigurationNodeToChainTo.Chain(firstFilterConfigurationNode);
            }
        }

        /// <summary>
        /// The filter's pipeline type is derived from TargetFrequency, so it matches the queues and
        /// other filters of this builder.
        /// </summary>
        protected ConfigurationNode ChainDataTypeFilter(
            ConfigurationNode configurationNodeToChainTo,
            IEnumerable<DataTypeFilterConfiguration.DataTypes> dataTypesToKeep)
        {
            var dataTypeFilterConfiguration = new DataTypeFilterConfiguration(
                FilterNodeCreator.ToPipelineType(TargetFrequency),
                dataTypesToKeep.ToArray());

            // Returns the new node, so further nodes can be chained after the type filter.
            return configurationNodeToChainTo.Chain(dataTypeFilterConfiguration);
        }

        /// <summary>
        /// Chains a resampler that publishes at OutputRate. The ratio is OutputRate divided by the
        /// observed acquisition rate. The AcquisitionRate2Observer is registered for disposal and
        /// takes the observer, the sampling configuration and the output rate.
        /// </summary>
        protected ConfigurationNode ChainSampler(ConfigurationNode configurationNodeToChainTo)
        {
            double ratio = OutputRate / AcquisitionConfigurationObserver.Rate;

            var resamplingConfiguration = new SamplingConfiguration2(true)
            {
                Params = new SamplingConfiguration2.PublishParam(OutputRate, ratio)
            };

            var samplingObserver = new AcquisitionRate2Observer(AcquisitionConfigurationObserver, resamplingConfiguration, OutputRate);

            AddDisposable(samplingObserver);

            return configurationNodeToChainTo.Chain(resamplingConfiguration);
        }

        /// <summary>
        /// Adds a paced queue after the given node and returns the queue configuration so the
        /// caller can build its dequeuer tree with CreateDequeuerTree.
        /// </summary>
        protected PipelineConnectionQueueConfiguration ChainPacedQueue(
            ConfigurationNode configurationNodeToChainTo,
            string optionalAdditionalNameInfo = null)
        {
            PipelineConnectionQueueConfiguration pipelineConnectionQueueConfiguration = CreatePacedQueue(TargetFrequency, optionalAdditionalNameInfo);

            ConfigurationNode connectionQueueOutputNode = pipelineConnectionQueueConfiguration.CreateOutputNode();

            configurationNodeToChainTo.Chain(connectionQueueOutputNode);

            return pipelineConnectionQueueConfiguration;
        }

        /// <summary>
        /// Same as ChainPacedQueue but with a live queue, whose capacity comes from the worst-case
        /// cycle rate.
        /// </summary>
        protected PipelineConnectionQueueConfiguration ChainLiveQueue(
            ConfigurationNode configurationNodeToChainTo,
            string optionalAdditionalNameInfo = null)
        {
            PipelineConnectionQueueConfiguration pipelineConnectionQueueConfiguration = CreateLiveQueue(optionalAdditionalNameInfo);

            ConfigurationNode connectionQueueOutputNode = pipelineConnectionQueueConfiguration.CreateOutputNode();

            configurationNodeToChainTo.Chain(connectionQueueOutputNode);

            return pipelineConnectionQueueConfiguration;
        }

        /// <summary>
        /// Wraps the queue in a data source and registers the resulting tree in
        /// OptionalPipelineTrees, so the caller runs it along with the returned branch nodes.
        /// </summary>
        protected ConfigurationTree CreateDequeuerTree(PipelineConnectionQueueConfiguration pipelineConnectionQueue)
        {
            var result = new ConfigurationTree(
                new DataSourceConfiguration(pipelineConnectionQueue));

            OptionalPipelineTrees.Add(result);
            return result;
        }

        /// <summary>
        /// Records the outputs in the caller's list, then attaches their output node after the
        /// given node.
        /// </summary>
        protected void ChainBusinessOutput(
            ConfigurationNode configurationNodeToChainTo,
            BusinessCycleOutputs businessCycleOutputs)
        {
            AddDataComponentCreatedOutput(businessCycleOutputs);

            ConfigurationNode businessCycleOutputNode = businessCycleOutputs.CreateOutputNode();

            configurationNodeToChainTo.Chain(businessCycleOutputNode);
        }

        /// <summary>
        /// Appends to the list captured by the current CreateBranch call.
        /// </summary>
        protected void AddDataComponentCreatedOutput(IWritableDataDestination writableDataDesitation)
        {
            _createdOutputs.Add(writableDataDesitation);
        }

        #endregion

        /// <summary>
        /// Maximum acquisition rate divided by the total context count of all groups. For example,
        /// a maximum of 10000 with 40 contexts gives 250 cycles per second.
        /// </summary>
        protected uint GetWortCaseCyclePerSecond()
        {
            return (uint)(_deviceCapabilities.AcquisitionRateMaximum / GetTotalContextAndColumnQuantity());
        }

        /// <summary>
        /// Converts the group's first and last context into data component IDs and returns them as
        /// (first, last). The converter defines the numbering, so the pair bounds the group's
        /// contexts only in that numbering.
        /// </summary>
        protected Tuple<uint, uint> GetDataLayerContextIdRange(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
        {
            IContextCollection contexts = phasedArrayConventionalContextGroup.ContextCollection;
            var firstContextId = new ContextIdentifier { GroupId = phasedArrayConventionalContextGroup.ID, ContextId = contexts.FirstContextId };
            uint dataComponentFirstContextId = ContextIdConverter.ToDataComponent(firstContextId);
            var lastContextId = new ContextIdentifier { GroupId = phasedArrayConventionalContextGroup.ID, ContextId = contexts.LastContextId };
            uint dataComponentLastContextId = ContextIdConverter.ToDataComponent(lastContextId);
            return Tuple.Create(dataComponentFirstContextId, dataComponentLastContextId);
        }

        /// <summary>
        /// Resets the previous build: the extra trees are dropped and every registered resource is
        /// released before a new build starts.
        /// </summary>
        private void Clear()
        {
            OptionalPipelineTrees.Clear();
            _disposableResources.Dispose();
        }

        /// <summary>
        /// Sums the context counts of the phased array groups and of the TFM groups. For example,
        /// groups of 16 and 32 contexts plus a TFM group of 64 give 112.
        /// </summary>
        private uint GetTotalContextAndColumnQuantity()
        {
            int contextQuantity = ContextGroups.FilterByType<IPhasedArrayConventionalContextGroup>().Sum(g => g.ContextCollection.Count);
            int totalFocusingMethodContextAndColumnQuantity = ContextGroups.FilterByType<ITotalFocusingMethodContextGroup>().Sum(g => g.ContextCollection.Count);

            return (uint)(contextQuantity + totalFocusingMethodContextAndColumnQuantity);
        }

        /// <summary>
        /// Paced queue named after the builder, with optional extra text after a space (for example
        /// "Acq" plus "TFM" gives "Acq TFM"). It sizes itself automatically and is dequeued at
        /// OutputRate.
        /// </summary>
        private PipelineConnectionQueueConfiguration CreatePacedQueue(PipelineConnectionQueueConfiguration.DequeueFrequency dequeueFrequency, string optionalAdditionalNameInfo = null)
        {
            return new PipelineConnectionQueueConfiguration(optionalAdditionalNameInfo.IsNullOrEmpty() ? _derivedName : _derivedName + " " + optionalAdditionalNameInfo, dequeueFrequency)
            {
                IsAutoCapacity = true,
                DequeueRatePerSecond = OutputRate
            };
        }

        private PipelineConnectionQueueConfiguration CreateLiveQueue(string optionalAdditionalNameInfo = null)
        {
            // The capacity is a quarter of the worst-case cycles per second. With 250 cycles per
            // second, uint division gives 62, which is then cast to int.
            int capacity = (int)(GetWortCaseCyclePerSecond() / 4);

            // Live queues are dequeued with no rate limit (uint.MaxValue), so they drain as fast
            // as the consumer can read.
            return new PipelineConnectionQueueConfiguration(optionalAdditionalNameInfo.IsNullOrEmpty() ? _derivedName : _derivedName + " " + optionalAdditionalNameInfo, PipelineConnectionQueueConfiguration.DequeueFrequency.Live)
            {
            Capacity = capacity,
            DequeueRatePerSecond = uint.MaxValue
            };
        }

        #region Multi group branch utilities

        /// <summary>
        /// Dispatches to the subclass pre-FIFO hook that matches the group's concrete type; any
        /// other group type throws.
        /// </summary>
        private Tuple<ConfigurationNode, ConfigurationNode> CreateMultiGroupPreFifoChain(
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderconfiguration,
            IContextGroup genericGroup)
        {
            if (genericGroup is PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
            {
                return CreatePhasedArrayGroupPreFifoBranch(byGroupConfigurations, encoderconfiguration, phasedArrayConventionalContextGroup);
            }

            if (genericGroup is TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
            {
                return CreateTotalFocusingMethodGroupPreFifoBranch(byGroupConfigurations, encoderconfiguration, totalFocusingMethodContextGroup);
            }

            throw new InvalidOperationException("Unknown group type");
        }

        /// <summary>
        /// Dispatches to the subclass post-FIFO hook by group type; the hook's result, including
        /// null, is returned unchanged.
        /// </summary>
        private Tuple<ConfigurationNode, ConfigurationNode> CreateGroupPostFifoPreOutputChain(
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderconfiguration,
            IContextGroup genericGroup)
        {
            if (genericGroup is PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
            {
                return CreatePhasedArrayGroupPostFifoPreOutputBranch(byGroupConfigurations, encoderconfiguration, phasedArrayConventionalContextGroup);
            }

            if (genericGroup is TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
            {
                return CreateTotalFocusingMethodGroupPostFifoPreOutputBranch(byGroupConfigurations, encoderconfiguration, totalFocusingMethodContextGroup);
            }

            throw new InvalidOperationException("Unknown group type");
        }

        #endregion
    }
}
