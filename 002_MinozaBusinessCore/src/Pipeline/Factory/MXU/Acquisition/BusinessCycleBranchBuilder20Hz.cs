/*
 * Builds the 20 Hz business-cycle acquisition branch for phased-array and total-focusing-method
 * groups, and decides from the data configuration whether the branch is needed at all. For each
 * group, a pre-fifo step chains a group filter, optional envelope processing and a sampler, and
 * then a paced queue and a dequeuer tree are added. A post-fifo step then prepares constructor
 * parameters for the A-scan, gate synchronization and C-scan envelope outputs. The steps share
 * state through the pre-fifo and post-fifo record lists: the post-fifo step reads the newest
 * pre-fifo record and pairs its generated envelope ids by position with the group's envelope
 * configurations. AddCycleOutputs then merges every post-fifo record into one BusinessCycleOutputs
 * and clears both lists, so for each group the pre-fifo, post-fifo and output calls must run in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Pipeline.Factory.Outputs;
using Minoza.DataComponent;
using DataType = Minoza.Model.Data.DataType;
using static Minoza.DataComponent.PipelineConnectionQueueConfiguration;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawData;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology.Gate;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;


using WinUtil.Net.Linq;
namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition
{
    internal class BusinessCycleBranchBuilder20Hz : BusinessAcquisitionBranchBuilderBase
    {
        /// <summary>
        /// One record per pre-fifo branch built since the last AddCycleOutputs, holding the C-scan
        /// envelope and raw data ids that the matching post-fifo step reads back by index.
        /// </summary>
        private readonly List<PreFifoInfo> _preFifoInfos;

        /// <summary>
        /// One record per post-fifo branch, holding output constructor parameters for
        /// AddCycleOutputs; the TFM post-fifo step compares its count with the pre-fifo list to
        /// check that calls are paired.
        /// </summary>
        private readonly List<PostFifoInfo> _postFifoInfos;

        /// <summary>
        /// Reported to the base builder as the dequeue frequency of this branch's queues.
        /// </summary>
        protected override DequeueFrequency TargetFrequency => DequeueFrequency.Freq20Hz;

        public BusinessCycleBranchBuilder20Hz(IContextGroupList contextGroups, IDataArea dataArea,
            IContextIdConverter contextIdConverter,
            DataComponent.IAcquisitionConfiguration acquisitionConfiguration,
            ITrackingContextChangedEventRaiser trackingContextChangedEventRaiser,
            DeviceCapabilities deviceCapabilities,
            IReadOnlyList<Group> dataLayerGroups, CreationMode creationMode)
            : base(contextGroups, dataArea, contextIdConverter, acquisitionConfiguration, trackingContextChangedEventRaiser, deviceCapabilities, dataLayerGroups, creationMode, nameof(BusinessCycleBranchBuilder20Hz))
        {
            _preFifoInfos = new List<PreFifoInfo>();
            _postFifoInfos = new List<PostFifoInfo>();
        }

        /// <summary>
        /// Static check that can be made without an instance; it returns true as soon as any
        /// product this branch serves is configured, so a single A-scan formation is enough.
        /// </summary>
        public static bool IsBranchNeeded(DataConfiguration dataConfiguration)
        {
            return IsConfigurationValid(dataConfiguration);
        }

        private static bool IsConfigurationValid(DataConfiguration dataConfiguration)
        {
            // Each list counts only when it is non-null and non-empty. TFM scan configurations
            // count only when the first one has a GPU setting, so a configuration holding nothing
            // but CPU TFM scans yields false.
            return !dataConfiguration.AScanFormations.IsNullOrEmpty() ||
                   !dataConfiguration.MultiContextEnvelopeCScanDatas.IsNullOrEmpty() ||
                   !dataConfiguration.BScans.IsNullOrEmpty() ||
                   !dataConfiguration.MultiContextCScanDatas.IsNullOrEmpty() ||
                   !dataConfiguration.TotalFocusingMethodEndScanDatas.IsNullOrEmpty() ||
                   (!dataConfiguration.TotalFocusingMethodScanConfigurations().IsNullOrEmpty() && dataConfiguration.TotalFocusingMethodScanConfigurations().First().Gpu != null);
        }

        /// <summary>
        /// Per-group variant: the group needs the branch if it has TFM end scans, A-scan formations
        /// or envelope C-scans. These lists are read through Count, so they must not be null.
        /// </summary>
        private static bool IsConfigurationValid(ByGroupConfigurations byGroupConfiguration)
        {
            return ContainsEndScans(byGroupConfiguration) || ContainsAscanFormations(byGroupConfiguration) || ContainsCScanEnvelope(byGroupConfiguration);
        }

        protected override bool IsBranchNeeded(ByGroupConfigurations byGroupConfiguration)
        {
            return IsConfigurationValid(byGroupConfiguration);
        }

        /// <summary>
        /// Looks only at the first TFM scan configuration and then at the first phased-array
        /// configuration. Either one with a non-null Gpu makes the result true; later entries are
        /// never inspected.
        /// </summary>
        protected override bool IsGpuBranchNeeded(DataConfiguration dataConfiguration)
        {
            if (dataConfiguration.TotalFocusingMethodScanConfigurations().Any() && dataConfiguration.TotalFocusingMethodScanConfigurations().First().Gpu != null)
            {
                return true;
            }

            if (dataConfiguration.PhaseArrayConfigurations().Any() && dataConfiguration.PhaseArrayConfigurations().First().Gpu != null)
            {
                return true;
            }

            return false;
        }

        private static bool ContainsAscanFormations(ByGroupConfigurations byGroupConfigurations)
        {
            return byGroupConfigurations.AScanFormations.Count != 0;
        }

        private static bool ContainsEndScans(ByGroupConfigurations byGroupConfigurations)
        {
            return byGroupConfigurations.TotalFocusingMethodEndScanDatas.Count != 0;
        }

        private static bool ContainsCScanEnvelope(ByGroupConfigurations byGroupConfigurations)
        {
            return byGroupConfigurations.MultiContextEnvelopeCScanDatas.Count != 0;
        }

        protected override bool GetIsBranchNeeded(DataConfiguration dataConfiguration)
        {
            return IsBranchNeeded(dataConfiguration);
        }

        /// <summary>
        /// The cycle branch follows the same rule as the whole branch, so both are needed or
        /// neither is.
        /// </summary>
        protected override bool GetIsCycleBranchNeeded(DataConfiguration dataConfiguration)
        {
            return GetIsBranchNeeded(dataConfiguration);
        }

        /// <summary>
        /// This builder never asks for a historical branch.
        /// </summary>
        protected override bool GetIsHistoricalBranchNeeded(DataConfiguration dataConfiguration)
        {
            return false;
        }

        /// <summary>
        /// Builds the phased-array pre-fifo chain and returns its first and last nodes. It also
        /// records the envelope ids it generated so the post-fifo step can hand them to the
        /// outputs.
        /// </summary>
        protected override Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupPreFifoBranch(
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
        {
            // Raw A-scans are kept only when the group has at least one A-scan formation, and raw
            // C-scans when it has any envelope C-scan; both flags tell the group filter which data
            // to let through.
            var keepRawAScan = byGroupConfigurations.AScanFormations != null &&
                               byGroupConfigurations.AScanFormations.Count > 0;

            var keepRawCScan = byGroupConfigurations.MultiContextEnvelopeCScanDatas.Count > 0;

            ConfigurationNode firstNode;
            ConfigurationNode lastNode;
            
            // Starts the chain with the group filter. firstNode stays the head returned to the
            // caller, while lastNode moves forward as stages are appended.
            ChainGroupFilter(null, 
                phasedArrayConventionalContextGroup,
                keepRawAScan,
                keepRawCScan,
                false,
                out firstNode,
                out lastNode);

            IReadOnlyList<uint> multiContextcScanDataIds;
            IReadOnlyList<uint> multiContextcScanRawDataIds;
            ConfigurationNode preSampleFirstNode = null;
            ConfigurationNode preSampleLastNode = null;
            // keepRawCScan is passed as false here, so whenever pre-sampling is created its data
            // type filter is chained too. With no envelope C-scans the call returns false, two
            // empty id lists and null nodes.
            var createdPreSamplers = CreatePreSamplingProcessess(byGroupConfigurations,
                phasedArrayConventionalContextGroup,
                keepRawAScan,
                false,
                false,
                out multiContextcScanDataIds,
                out multiContextcScanRawDataIds,
                out preSampleFirstNode,
                out preSampleLastNode);

            // Pre-sampling nodes are attached after the filter's last node, and the tail moves to
            // the end of the pre-sampling chain; otherwise the sampler follows the filter
            // directly.
            if (createdPreSamplers)
            {
                lastNode.Add(preSampleFirstNode);
                lastNode = preSampleLastNode;
            }

            lastNode = ChainSampler(lastNode);

            // Recorded even when the id lists are empty, so every pre-fifo call adds exactly one
            // record whatever the configuration.
            var preFifoBendingPoint = new PreFifoInfo
            {
                CScanEnvelopeIds = multiContextcScanDataIds,
                CScanEnvelopeRawIds = multiContextcScanRawDataIds
            };

            _preFifoInfos.Add(preFifoBendingPoint);
            return Tuple.Create(firstNode, lastNode);
        }

        /// <summary>
        /// Builds no nodes and returns null. It only prepares output constructor parameters and
        /// stores them as one post-fifo record for AddCycleOutputs.
        /// </summary>
        protected override Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupPostFifoPreOutputBranch(
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
        {
            // Get pre-fifo bending point (this branch will take the spot of pre-fifo bending point)
            var preFifoIndex = _preFifoInfos.Count - 1;

            // Reads the most recent pre-fifo record, so this must follow the same group's pre-fifo
            // call. With no record the index is -1 and the lookup throws.
            var preFifoBendingDevice = _preFifoInfos[preFifoIndex];

            var aScanConfigurations = byGroupConfigurations.AScanFormations;
            var gateWindows = byGroupConfigurations.GateWindows;

            var postFifoBendingPoint = new PostFifoInfo();

            // Only the first A-scan formation becomes output parameters; any further formations of
            // the group are not used here.
            if (aScanConfigurations != null && aScanConfigurations.Count > 0)
            {
                var aScanConfiguration = aScanConfigurations.First();
                // The converter captures this group, so when the output calls it, business context
                // ids are mapped to this group's data component ids.
                postFifoBendingPoint.AScanFormationConstructorParameters =
                    new AScanFormationOutput.ConstructorParameters
                    {
                        BusinessContextIDToDataIDConverter =
                            contextId => ContextIdConverter.ToDataComponent(phasedArrayConventionalContextGroup, contextId),
                        UltrasoundPositionCorrectionLevel = aScanConfiguration.PositionCorrectionLevel,
                        MaximumLegQuantity = aScanConfiguration.MaximumVolumetricLegsCount,
                        ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
                        GroupDataID = (int) aScanConfiguration.GroupDataID
                    };
            }

            // Gate synchronization
            var threadSafeGateWindowList = gateWindows.FirstOrDefault();
            // Only the first gate window list drives gate synchronization. With none, the record
            // keeps null and no gate synchronization parameters are added for this group.
            if (threadSafeGateWindowList != null)
            {
                // This group's data-layer context id range is passed to gate synchronization as
                // the valid id range.
                var range = GetDataLayerContextIdRange(phasedArrayConventionalContextGroup);
                var constructorParameters =
                    new GateSynchronizationOutput.ConstructorParameters
                    {
                        ThreadSafeGateWindowList = threadSafeGateWindowList,
                        ContextIdConverter = ContextIdConverter,
                        CorrectionType = threadSafeGateWindowList.CorrectionType,
                        DataLayerValidIdRange = range,
                        GroupDataId = threadSafeGateWindowList.GroupDataID,
                        ObservablePipelineConfiguration = phasedArrayConventionalContextGroup
                    };

                postFifoBendingPoint.GateSynchronizationConstructorParameters = constructorParameters;
            }

            // CScan Envelope
            postFifoBendingPoint.MultiContextCScanEnvelopeConstructorParametersList = new List<MultiContextCScanEnvelopeOutput.ConstructorParameters>();

            var enveloperConfigurations = byGroupConfigurations.MultiContextEnvelopeCScanDatas;
            // Index i pairs each envelope configuration with the ids the pre-fifo step generated
            // for it, walking the same list in the same order. For example, the second
            // configuration gets the second envelope id and the second raw id.
            for (var i = 0; i < enveloperConfigurations.Count; ++i)
            {
                var multiContextEnvelopeCScanData = enveloperConfigurations[i];

                // If the configuration list grew after the pre-fifo call, these lookups run past
                // the recorded ids and throw.
                var cScanEnvelopeId = preFifoBendingDevice.CScanEnvelopeIds[i];
                var cScanEnvelopeRawId = preFifoBendingDevice.CScanEnvelopeRawIds[i];

                var constructorParameters = new MultiContextCScanEnvelopeOutput.ConstructorParameters
                {
                    ContextIdToDataIdConverter = index => ContextIdConverter.ToDataComponent(phasedArrayConventionalContextGroup, index),
                    Configuration = multiContextEnvelopeCScanData,
                    EnvelopDataId = cScanEnvelopeId,
                    RawDataId = cScanEnvelopeRawId,
                    ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
                    GroupDataID = multiContextEnvelopeCScanData.GroupDataID,
                };
                postFifoBendingPoint.MultiContextCScanEnvelopeConstructorParametersList.Add(constructorParameters);
            }

            // Added even when there are no A-scan or gate parameters, keeping one post-fifo record
            // for each pre-fifo record.
            _postFifoInfos.Add(postFifoBendingPoint);

            return null;
        }

        /// <summary>
        /// Builds the TFM pre-fifo chain: a group filter over the group's data component context
        /// ids, an optional TFM enveloper, then the sampler.
        /// </summary>
        protected override Tuple<ConfigurationNode, ConfigurationNode> CreateTotalFocusingMethodGroupPreFifoBranch(ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration, TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
        {
            // A null end scan list counts as zero; two or more end scan configurations for one
            // group are rejected before any node is built.
            if ((byGroupConfigurations.TotalFocusingMethodEndScanDatas?.Count ?? 0) > 1)
            {
                throw new NotSupportedException("Multiple 20Hz TFM configurations for same group is not supported.");
            }

            var cScanIds = totalFocusingMethodContextGroup.CreateDataComponentContextIdSet(ContextIdConverter);

            ConfigurationNode firstNode;
            ConfigurationNode lastNode;
            // TFM groups always keep raw A-scans and never keep raw C-scans.
            ChainGroupFilter(null, cScanIds, true, false, false, out firstNode, out lastNode);

            // Envelope algorithm
            var multiContextEnvelopeCScanDatas = byGroupConfigurations.MultiContextEnvelopeCScanDatas;
            var preFifoBendingPoint = new PreFifoInfo();

            // The enveloper is created only when envelope C-scans are configured. Otherwise the
            // record keeps null id lists and the sampler follows the filter directly.
            if (multiContextEnvelopeCScanDatas != null && multiContextEnvelopeCScanDatas.Count > 0)
            {
                // Only the first box gate is used. At least one must exist whenever envelope
                // C-scans are configured, or the indexing throws.
                var boxGateConfiguration = byGroupConfigurations.BoxGateDatas[0];
                var zoneHelper = new DataCursorsZoneHelper();

                // Three fresh soft ids are handed to the enveloper, and the destination id
                // properties read below come from it. Zone parameters are computed once here from
                // the computation zone and the gate zone positions.
                var tfmEnveloper = new TfmEnveloperConfiguration(SoftIdGenerator.GetNext(), SoftIdGenerator.GetNext(), SoftIdGenerator.GetNext())
                {
                    ZoneParams = zoneHelper.CalculateCursorsZoneParams(totalFocusingMethodContextGroup.ComputationZone, boxGateConfiguration.GateZonePositions)
                };

                // Gate Changed
                void GateZoneChangedHandler(IndexDepthZoneParameters indexDepthZone)
                {
                    // Recomputes the zone parameters from the group's computation zone and the box
                    // gate's current positions, so the enveloper follows changes to the gate zone.
                    tfmEnveloper.ZoneParams = zoneHelper.CalculateCursorsZoneParams(totalFocusingMethodContextGroup.ComputationZone, boxGateConfiguration.GateZonePositions);
                }

                boxGateConfiguration.GateZoneChanged += GateZoneChangedHandler;

                // Registers the unsubscription with the builder's disposables, so the handler,
                // which captures the enveloper, is detached when they are disposed.
                AddDisposable(new DelegatedDisposer(() => boxGateConfiguration.GateZoneChanged -= GateZoneChangedHandler));

                // Make sure to clear all envelope data on a new non-stopping acquisition.
                void ClearEnvelope()
                {
                    // The id is built from the group's acquisition ids as they stand when the
                    // clear is requested, not as they stood at build time.
                    var businessId = new BusinessConfigID
                    {
                        StoppingAcquisition = (uint) totalFocusingMethodContextGroup.CurrentStoppingAcquisitionId,
                        NotStoppingAcquisition = (uint) totalFocusingMethodContextGroup.CurrentNotStoppingAcquisitionId,
                    };

                    // Clear the envelope (on a new acquistion)
                    tfmEnveloper.ClearEnvelopeOnId(businessId);
                }

                // Amplitude maps to the max amplitude envelope id and the max amplitude raw id;
                // Position uses the row index envelope id for both. For example, [Amplitude,
                // Position] gives envelope ids [MaxAmplitudeEnvelope, RowIndexEnvelope] and raw
                // ids [MaxAmplitude, RowIndexEnvelope].
                var cScanEnvelopeIds = new List<uint>();
                var cScanEnvelopeRawIds = new List<uint>();
                foreach (var multiContextEnvelopeConfiguration in multiContextEnvelopeCScanDatas)
                {
                    switch (multiContextEnvelopeConfiguration.OutputDataType)
                    {
                        case Minoza.Model.Data.DataType.Amplitude:
                            cScanEnvelopeIds.Add(tfmEnveloper.MaxAmplitudeEnvelopeDestinationId);
                            cScanEnvelopeRawIds.Add(tfmEnveloper.MaxAmplitudeDestinationId);
                            break;
                        case Minoza.Model.Data.DataType.Position:
                            cScanEnvelopeIds.Add(tfmEnveloper.MaxAmplitudeRowIndexEnvelopeDestinationId);
                            cScanEnvelopeRawIds.Add(tfmEnveloper.MaxAmplitudeRowIndexEnvelopeDestinationId);
                            break;
                        default:
                            // Any other output type throws during the build, possibly after
                            // earlier configurations have already subscribed their clear handler.
                            throw new NotSupportedException($"Invalid or unsupported output data type '{multiContextEnvelopeConfiguration.OutputDataType}'");
                    }

                    // Each envelope configuration can request a clear, and every request clears
                    // the one enveloper shared by the group.
                    multiContextEnvelopeConfiguration.ClearEnvelopeRequested += ClearEnvelope;

                    AddDisposable(new DelegatedDisposer(() => multiContextEnvelopeConfiguration.ClearEnvelopeRequested -= ClearEnvelope));
                }

                preFifoBendingPoint.CScanEnvelopeIds = cScanEnvelopeIds;
                preFifoBendingPoint.CScanEnvelopeRawIds = cScanEnvelopeRawIds;

                var tfmEnveloperNode = new ConfigurationNode(tfmEnveloper);
                // The enveloper sits between the group filter and the sampler.
                lastNode = lastNode.Chain(tfmEnveloperNode);
            }

            lastNode = ChainSampler(lastNode);

            // One record per call, as in the phased-array pre-fifo step, so the post-fifo pairing
            // check holds.
            _preFifoInfos.Add(preFifoBendingPoint);
            return Tuple.Create(firstNode, lastNode);
        }

        /// <summary>
        /// Builds no nodes and returns null. It pairs the group's envelope configurations with the
        /// ids recorded by the latest TFM pre-fifo call.
        /// </summary>
        protected override Tuple<ConfigurationNode, ConfigurationNode> CreateTotalFocusingMethodGroupPostFifoPreOutputBranch(ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration, TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
        {
            var preFifoNameBendingIndex = _preFifoInfos.Count - 1;
            // The newest pre-fifo record must be the only one still without a post-fifo partner.
            // With 1 pre record and 0 post records the index is 0, which equals the count. A
            // second pre call without a post call, or a repeated post call, fails.
            if (preFifoNameBendingIndex != _postFifoInfos.Count)
            {
                throw new InvalidOperationException("Must match pre-fifo and post-fifo call.");
            }

            var totalFocusingMethodEndScanConfigs = byGroupConfigurations.TotalFocusingMethodEndScanDatas;
            // A null end scan list passes, but a present list must hold exactly one entry.
            if (totalFocusingMethodEndScanConfigs != null && totalFocusingMethodEndScanConfigs.Count != 1)
            {
                throw new NotSupportedException("Must have at least AND at most one TFM configuration to create the post fifo branch.");
            }

            var preFifoBendingPoint = _preFifoInfos[preFifoNameBendingIndex];
            var postFifoBendingPoint = new PostFifoInfo();

            var cScanDatas = byGroupConfigurations.MultiContextEnvelopeCScanDatas;
            if (cScanDatas != null && cScanDatas.Count > 0)
            {
                postFifoBendingPoint.MultiContextCScanEnvelopeConstructorParametersList = new List<MultiContextCScanEnvelopeOutput.ConstructorParameters>();

                // Ids are matched by position with the pre-fifo lists built from the same
                // configuration list, so the count and order must not change between the two
                // calls.
                for (var i = 0; i < cScanDatas.Count; ++i)
                {
                    var cScanConfiguration = cScanDatas[i];

                    var constructorParameters = new MultiContextCScanEnvelopeOutput.ConstructorParameters
                    {
                        ContextIdToDataIdConverter = columnId => ContextIdConverter.ToDataComponent(totalFocusingMethodContextGroup, columnId),
                        Configuration = cScanConfiguration,
                        EnvelopDataId = preFifoBendingPoint.CScanEnvelopeIds[i],
                        RawDataId = preFifoBendingPoint.CScanEnvelopeRawIds[i],
                        ObservablePipelineConfiguration = totalFocusingMethodContextGroup,
                        GroupDataID = cScanConfiguration.GroupDataID,
                    };
                    postFifoBendingPoint.MultiContextCScanEnvelopeConstructorParametersList.Add(constructorParameters);
                }
            }

            // Added even when no envelope parameters were built, keeping the pre-fifo and
            // post-fifo counts paired.
            _postFifoInfos.Add(postFifoBendingPoint);

            return null;
        }

        /// <summary>
        /// Merges all post-fifo records into three flat parameter lists, clears the records and
        /// initializes the outputs.
        /// </summary>
        protected override void AddCycleOutputs(BusinessCycleOutputs businessCycleOutputs)
        {
            // Throws when no post-fifo record exists, and does so before the argument is checked.
            if (_postFifoInfos.Count == 0)
            {
                throw new InvalidOperationException("Must create post-fifo first.");
            }

            businessCycleOutputs.ThrowIfNull(nameof(businessCycleOutputs));

            var aScanFormationConstructorParameters = new List<AScanFormationOutput.ConstructorParameters>();
            var multiContextCScanEnvelopeConstructorParameters = new List<MultiContextCScanEnvelopeOutput.ConstructorParameters>();
            var gateSynchronizationConstructorParameters = new List<GateSynchronizationOutput.ConstructorParameters>();

            // Null members of a record are skipped, so a group without A-scan formations or gate
            // windows adds nothing to those lists. Envelope parameters are flattened in record
            // order.
            foreach (var bendingPoint in _postFifoInfos)
            {
                if (bendingPoint.AScanFormationConstructorParameters != null)
                {
                    aScanFormationConstructorParameters.Add(bendingPoint.AScanFormationConstructorParameters);
                }

                if (bendingPoint.MultiContextCScanEnvelopeConstructorParametersList != null)
                {
                    foreach (var cScanEnveloperConstructorParameters in bendingPoint.MultiContextCScanEnvelopeConstructorParametersList)
                    {
                        multiContextCScanEnvelopeConstructorParameters.Add(cScanEnveloperConstructorParameters);
                    }
                }

                if (bendingPoint.GateSynchronizationConstructorParameters != null)
                {
                    gateSynchronizationConstructorParameters.Add(bendingPoint.GateSynchronizationConstructorParameters);
                }
            }

            // These records now have their outputs: a later branch of the same build (a group's
            // envelope branch) starts its records afresh and gets only its own outputs.
            _preFifoInfos.Clear();
            _postFifoInfos.Clear();

            // Outputs are initialized only when there is an A-scan or envelope parameter. Gate
            // synchronization parameters alone leave businessCycleOutputs uninitialized, although
            // the caller still chains it.
            if (aScanFormationConstructorParameters.Count > 0 || multiContextCScanEnvelopeConstructorParameters.Count > 0)
            {
                businessCycleOutputs.InitializeOutput(aScanFormationConstructorParameters, multiContextCScanEnvelopeConstructorParameters, gateSynchronizationConstructorParameters);
            }
        }

        /// <summary>
        /// Builds a full phased-array group branch and returns its head node. The order is:
        /// pre-fifo chain, paced queue on its tail, dequeuer tree, post-fifo parameters, then
        /// outputs. The post-fifo and output steps rely on records left by the earlier steps, so
        /// this order cannot change.
        /// </summary>
        protected override ConfigurationNode CreatePhasedArrayGroupBranch(DataConfiguration.BusinessCycleDataHandler businessCycleDataHandler,
            ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
        {
            // tuple of : (Item1 = customerPostDaqConvertOutputNode, Item2 = postDaqCaptureCompleteNode)
            var fistNode_lastNode = CreatePhasedArrayGroupPreFifoBranch(byGroupConfigurations, encoderConfiguration, phasedArrayConventionalContextGroup);

            // Queue Fifo
            var queueService = ChainPacedQueue(fistNode_lastNode.Item2);
            var treeQueue = CreateDequeuerTree(queueService);

            // The returned null is ignored; the call only adds the post-fifo record that
            // AddCycleOutputs reads next.
            CreatePhasedArrayGroupPostFifoPreOutputBranch(byGroupConfigurations, encoderConfiguration, phasedArrayConventionalContextGroup);

            // 5. Output
            var businessCycleOutputs = new BusinessCycleOutputs(businessCycleDataHandler);
            // Also empties both record lists, so the next group's branch starts from nothing.
            AddCycleOutputs(businessCycleOutputs);

            // The outputs hang off the dequeuer tree's source node, so they receive data only
            // after it passes the paced queue.
            ChainBusinessOutput(treeQueue.SourceNode, businessCycleOutputs);

            // Return : the first node of the tree. (aka Head)
            return fistNode_lastNode.Item1;
        }

        /// <summary>
        /// Same sequence as the phased-array branch. Here the post-fifo step also checks that it
        /// follows exactly one unmatched pre-fifo call, and throws otherwise.
        /// </summary>
        protected override ConfigurationNode CreateTotalFocusingMethodGroupBranch(DataConfiguration.BusinessCycleDataHandler businessCycleDataHandler, ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
        {
            // tuple of : (Item1 = customerPostDaqConvertOutputNode, Item2 = postDaqCaptureCompleteNode)
            var fistNode_lastNode = CreateTotalFocusingMethodGroupPreFifoBranch(byGroupConfigurations, encoderConfiguration, totalFocusingMethodContextGroup);

            // Queue Fifo
            var queueService = ChainPacedQueue(fistNode_lastNode.Item2);
            var treeQueue = CreateDequeuerTree(queueService);

            // Must run after the pre-fifo call above and before AddCycleOutputs, or the pairing
            // check or the output step throws.
            CreateTotalFocusingMethodGroupPostFifoPreOutputBranch(byGroupConfigurations, encoderConfiguration, totalFocusingMethodContextGroup);

            // 5. Output
            var businessCycleOutputs = new BusinessCycleOutputs(businessCycleDataHandler);
            AddCycleOutputs(businessCycleOutputs);

            ChainBusinessOutput(treeQueue.SourceNode, businessCycleOutputs);

            // Return : the first node of the tree. (aka Head)
            return fistNode_lastNode.Item1;
        }

        /// <summary>
        /// Builds the phased-array envelope chain: an id filter over the envelopes' context ids, a
        /// C-scan point envelope, a C-scan data selector for raw values and, optionally, a data
        /// type filter. Returns false with null nodes when the group has no envelope C-scan.
        /// </summary>
        private bool CreatePreSamplingProcessess(ByGroupConfigurations byGroupConfigurations,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup,
            bool keepRawAScan, bool keepRawCScan, bool keepRawEncoders,
            out IReadOnlyList<uint> multiContextCScanEnvelopeDataIds,
            out IReadOnlyList<uint> multiContextCScanRAWDataIds,
            out ConfigurationNode firstPreSamplingNode,
            out ConfigurationNode lastPreSamplingNode)
        {
            var preSamlplingDataIds = new List<uint>();
            // The out parameters point at the same list objects that are filled later in this
            // method, so callers see the ids added below.
            multiContextCScanEnvelopeDataIds = preSamlplingDataIds;
            var rawDataIds = new List<uint>();
            multiContextCScanRAWDataIds = rawDataIds;
            firstPreSamplingNode = null;
            lastPreSamplingNode = null;

            var cScanDatas = byGroupConfigurations.MultiContextEnvelopeCScanDatas;
            // The list must not be null. When it is empty, the method returns false, leaving empty
            // id lists and null nodes.
            if (cScanDatas.Count == 0)
            {
                return false;
            }

            // A set, so a context id shared by several configurations enters the filter only once;
            // configurations with null or empty ContextIds add nothing.
            var dataComponentFilterIds = new HashSet<uint>();
            foreach (var multiContextEnvelopeCScanData in cScanDatas)
            {
                var contextIds = multiContextEnvelopeCScanData.ContextIds;
                if (contextIds != null && contextIds.Count > 0)
                {
                    foreach (var id in multiContextEnvelopeCScanData.ContextIds)
                    {
                        var converted = ContextIdConverter.ToDataComponent(phasedArrayConventionalContextGroup, id);
                        dataComponentFilterIds.Add(converted);
                    }
                }
            }

            var dataComponentFilterIdCollection = new IdCollectionFactory();
            dataComponentFilterIdCollection.Add(dataComponentFilterIds);

            var idFilter = IdFilterConfiguration.CreateUserDefinedFilter(dataComponentFilterIdCollection);

            firstPreSamplingNode = new ConfigurationNode(idFilter);
            lastPreSamplingNode = firstPreSamplingNode;

            // Envelope Data Algorithm
            var envelopeConfig = new CScanPointEnvelopeConfiguration
            {
                AutoResetRatio = 0
            };

            // Each configuration takes two fresh soft ids, raw first and destination second, so
            // position i in both lists belongs to configuration i.
            foreach (var multiContextEnvelopeCScanData in cScanDatas)
            {
                var cScanDataType =
                    GateConfigurationToCScanDataTypeConverter.Convert(
                        multiContextEnvelopeCScanData.OutputDataType,
                        multiContextEnvelopeCScanData.OutputGateEventType,
                        multiContextEnvelopeCScanData.IsSynchroOnGateI);

                rawDataIds.Add(SoftIdGenerator.GetNext());
                var cScanDestinationId = SoftIdGenerator.GetNext();
                preSamlplingDataIds.Add(cScanDestinationId);

                // Each input merges by maximum into its own destination id, with no compression;
                // the data component's inputs have no selection of good data.
                envelopeConfig.Inputs.Add(new CScanPointEnvelopeConfiguration.Input
                {
                    SourceGateId = multiContextEnvelopeCScanData.GateId,
                    DataType = cScanDataType,
                    CompressionDataType = CScanDataType.None,
                    MergeStrategy = CScanMergeStrategy.Max,
                    DestinationDataId = cScanDestinationId
                });
            }

            var envelopeConfigNode = new ConfigurationNode(envelopeConfig);

            lastPreSamplingNode = lastPreSamplingNode == null ? envelopeConfigNode : lastPreSamplingNode.Chain(envelopeConfigNode);

            // Raw Data
            var cScanDataSelectorConfig = new CScanDataSelectorConfiguration();
            // Selector inputs reuse, by index, the raw ids generated above, so raw data lands on
            // the ids the post-fifo step passes on as RawDataId.
            for (var i = 0; i < cScanDatas.Count; ++i)
            {
                var multiContextEnvelopeCScanData = cScanDatas[i];
                var multiContextRawDataId = multiContextCScanRAWDataIds[i];
                cScanDataSelectorConfig.Inputs.Add(CreateRawDataConfigurationInput(multiContextEnvelopeCScanData.OutputDataType, multiContextEnvelopeCScanData.OutputGateEventType, multiContextEnvelopeCScanData.GateId, multiContextRawDataId));
            }

            lastPreSamplingNode = lastPreSamplingNode.Chain(cScanDataSelectorConfig);

            // Make sure to clear all envelope data on a new non-stopping acquisition.
            void ClearEnvelopeRequestHandler()
            {
                // Combines the not-stopping and stopping acquisition ids read when the clear is
                // requested, and the envelope clears data on that id.
                var envelopeDataId = AScanEnvelopeConfiguration.CreateConfigId((uint)phasedArrayConventionalContextGroup.CurrentNotStoppingAcquisitionId, (uint)phasedArrayConventionalContextGroup.CurrentStoppingAcquisitionId);

                envelopeConfig.ClearDataOnId(envelopeDataId);
            }

            // Clear the envelope (on a new acquistion)
            foreach (var multiContextEnvelopeCScanData in byGroupConfigurations.MultiContextEnvelopeCScanDatas)
            {
                // Every configuration subscribes the same handler, and each subscription is undone
                // through the builder's disposables.
                multiContextEnvelopeCScanData.ClearEnvelopeRequested += ClearEnvelopeRequestHandler;
                AddDisposable(new DelegatedDisposer(() => multiContextEnvelopeCScanData.ClearEnvelopeRequested -= ClearEnvelopeRequestHandler));
            }

            // When raw C-scans are not kept, a data type filter listing C-scan points, plus
            // A-scans and encoders as requested, is chained last. The phased-array caller always
            // takes this path and never asks for encoders.
            if (!keepRawCScan)
            {
                // Create a filter to discard the data outside the gate.
                var dataTypesToFilter = new List<DataTypeFilterConfiguration.DataTypes> { DataTypeFilterConfiguration.DataTypes.CScanPoint };
                if (keepRawAScan)
                {
                    dataTypesToFilter.Add(DataTypeFilterConfiguration.DataTypes.AScan);
                }

                if (keepRawEncoders)
                {
                    dataTypesToFilter.Add(DataTypeFilterConfiguration.DataTypes.Encoder);
                }

                lastPreSamplingNode = ChainDataTypeFilter(lastPreSamplingNode, dataTypesToFilter);
            }

            return true;
        }

        /// <summary>
        /// Amplitude selects the gate's amplitude. Position selects the peak when the event type is
        /// Peak and the crossing otherwise, including a null event type. Any other data type sets
        /// only the destination id.
        /// </summary>
        private static CScanDataSelectorConfiguration.Input CreateRawDataConfigurationInput(DataType outputDataType, GateEventType? outputGateEventType, ushort gateId, uint destinationId)
        {
            var input = new CScanDataSelectorConfiguration.Input();

            if (outputDataType == DataType.Amplitude)
            {
                input.SetAmplitude(gateId);
            }
            else if (outputDataType == DataType.Position)
            {
                if (outputGateEventType == GateEventType.Peak)
                {
                    input.SetPeak(gateId);
                }
                else
                {
                    input.SetCrossing(gateId);
                }
            }

            input.DestinationDataId = destinationId;
            return input;
        }

        /// <summary>
        /// Ids generated by one pre-fifo branch, in the same order as the group's envelope
        /// configurations; they are null for a TFM group without envelopes.
        /// </summary>
        private class PreFifoInfo
        {
            public IReadOnlyList<uint> CScanEnvelopeIds { get; set; }

            public IReadOnlyList<uint> CScanEnvelopeRawIds { get; set; }
        }

        /// <summary>
        /// Output constructor parameters from one post-fifo branch; a null member means the group
        /// adds nothing to that output.
        /// </summary>
        private class PostFifoInfo
        {
            public AScanFormationOutput.ConstructorParameters AScanFormationConstructorParameters { get; set; }

            public List<MultiContextCScanEnvelopeOutput.ConstructorParameters> MultiContextCScanEnvelopeConstructorParametersList { get; set; }

            public GateSynchronizationOutput.ConstructorParameters GateSynchronizationConstructorParameters { get; set; }
        }
    }
}
