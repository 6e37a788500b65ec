/*
 * Builds the cycle-rate pipeline branch for phased-array conventional groups. Per group, the
 * pre-fifo part chains a context filter, an optional A-scan envelope node, a sampler and an
 * optional C-scan production stage. It then adds a paced queue and a dequeuer tree. The post-fifo
 * step builds no nodes; it only records output constructor parameters, which AddCycleOutputs hands
 * to a BusinessCycleOutputs chained after the dequeuer. Pre-fifo and post-fifo calls must
 * alternate, because their records are paired by index in two lists. Total focusing method groups
 * are rejected.
 */
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Pipeline.Factory.Outputs;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition
{
    #region BusinessCycleBranchBuilder60Hz

    internal class BusinessCycleBranchBuilder60Hz : BusinessAcquisitionBranchBuilderBase
    {
        #region Constant

        /// <summary>
        /// Passed unchanged to the base ChainContextFilter overload as its id offset argument.
        /// </summary>
        private const ushort PositionCorrectedDataIdOffset = 1024;

        #endregion

        #region Properties

        /// <summary>
        /// The paced queue of this branch is dequeued at the cycle rate rather than at the
        /// acquisition rate.
        /// </summary>
        protected override DataComponent.PipelineConnectionQueueConfiguration.DequeueFrequency TargetFrequency
        {
            get
            {
                return DataComponent.PipelineConnectionQueueConfiguration.DequeueFrequency.CycleRate;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// One entry per pre-fifo call; entry i pairs with entry i of _postFifoInfos.
        /// </summary>
        private readonly List<PreFifoInfo> _preFifoInfos;
        private readonly List<PostFifoInfo> _postFifoInfos;

        #endregion

        #region Constructors

        public BusinessCycleBranchBuilder60Hz(IContextGroupList contextGroups, IDataArea dataArea,
            IContextIdConverter contextIdConverter, DataComponent.IAcquisitionConfiguration acquisitionConfiguration,
            ITrackingContextChangedEventRaiser trackingContextChangedEventRaiser, DeviceCapabilities deviceCapabilities,
            IReadOnlyList<Group> dataLayerGroups, CreationMode creationMode)
            : base(contextGroups, dataArea, contextIdConverter, acquisitionConfiguration,
                  trackingContextChangedEventRaiser, deviceCapabilities, dataLayerGroups, creationMode,
                  "BusinessCycleBranchBuilder60Hz")
        {
            _preFifoInfos = new List<PreFifoInfo>();
            _postFifoInfos = new List<PostFifoInfo>();
        }

        #endregion

        #region public Methods

        /// <summary>
        /// A branch is needed only when a cycle handler is set and at least one single-context
        /// A-scan exists. A null A-scan list counts as none.
        /// </summary>
        public static bool IsBranchNeeded(DataConfiguration dataConfiguration)
        {
            bool isCycleDataRequested = dataConfiguration.CycleHandler != null;
            bool hasAScan = dataConfiguration.SingleContextAScans != null && dataConfiguration.SingleContextAScans.Count > 0;
            return isCycleDataRequested && hasAScan;
        }

        #endregion

        protected override bool GetIsBranchNeeded(DataConfiguration dataConfiguration)
        {
            return IsBranchNeeded(dataConfiguration);
        }

        /// <summary>
        /// Per group, the only requirement is a non-empty A-scan list. That guarantees the First()
        /// calls in the branch methods do not throw.
        /// </summary>
        protected override bool IsBranchNeeded(ByGroupConfigurations byGroupConfiguration)
        {
            return IsConfigurationValid(byGroupConfiguration);
        }

        protected override bool IsGpuBranchNeeded(DataConfiguration dataConfiguration)
        {
            return false;
        }

        private static bool IsConfigurationValid(ByGroupConfigurations byGroupConfiguration)
        {
            return byGroupConfiguration.SingleContextAScans != null && byGroupConfiguration.SingleContextAScans.Count > 0;
        }

        /// <summary>
        /// Same result as the general check. Historical and GPU branches are always reported as not
        /// needed.
        /// </summary>
        protected override bool GetIsCycleBranchNeeded(DataConfiguration dataConfiguration)
        {
            return GetIsBranchNeeded(dataConfiguration);
        }

        protected override bool GetIsHistoricalBranchNeeded(DataConfiguration dataConfiguration)
        {
            return false;
        }

        /// <summary>
        /// Each group may have exactly one A-scan and at most one C-scan and one gate window; more
        /// than one of any throws NotSupportedException. Returns the first filter node as the
        /// branch entry and the last chained node as the tail for the queue.
        /// </summary>
        protected override Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupPreFifoBranch(
            ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
        {
            IReadOnlyList<SingleContextAScanConfiguration> singleContextAScans = byGroupConfigurations.SingleContextAScans;
            if(singleContextAScans.Count > 1)
            {
                throw new NotSupportedException("Multiple AScan 60Hz configurations for same group is not supported.");
            }
            SingleContextAScanConfiguration singleContextAScanConfiguration = singleContextAScans.First();
            IReadOnlyList<SingleContextCScanDataConfiguration> singleContextCScanDatas = byGroupConfigurations.SingleContextCScanDatas;
            if(singleContextCScanDatas.Count > 1)
            {
                throw new NotSupportedException("Multiple CScan 60Hz configurations for same group is not supported.");
            }
            SingleContextCScanDataConfiguration cscanConfig = singleContextCScanDatas.FirstOrDefault();
            if(byGroupConfigurations.GateWindows.Count > 1)
            {
                throw new NotSupportedException("Multiple GateWindow 60Hz configurations for same group is not supported.");
            }
            GateWindowConfiguration gateConfig = byGroupConfigurations.GateWindows.FirstOrDefault();

            //Create filtered connections
            ChainContextFilter(singleContextAScanConfiguration, cscanConfig, gateConfig,
                phasedArrayConventionalContextGroup, out ConfigurationNode firstFilterConfigurationNode,
                out ConfigurationNode lastFilterConfigurationNode);

            // uint.MaxValue marks the ids as unset when the envelope is disabled. The post-fifo
            // step copies them only when the envelope is enabled.
            uint envelopeIdMin = uint.MaxValue;
            uint envelopeIdMax = uint.MaxValue;
            //Create envelope creation/backup/clearing if requested.
            if(singleContextAScanConfiguration.IsEnvelopeEnabled)
            {
                // Two fresh soft ids are drawn, one for the lower and one for the upper envelope.
                envelopeIdMin = SoftIdGenerator.GetNext();
                envelopeIdMax = SoftIdGenerator.GetNext();
                AScanEnvelopeConfiguration envelopeConfiguration = new AScanEnvelopeConfiguration(envelopeIdMin, envelopeIdMax);
                ConfigurationNode envelopeCreatorAndBackupNode =
                    lastFilterConfigurationNode.Chain(envelopeConfiguration);
                // The config id is built from the group's acquisition ids at the moment the clear
                // is requested, not when the branch is built. Acquisitions restarted later are
                // still matched.
                void clearEnvelopData()
                {
                    IConfigId pipelineConfigurationIds = AScanEnvelopeConfiguration.CreateConfigId(
                        (uint)phasedArrayConventionalContextGroup.CurrentNotStoppingAcquisitionId,
                        (uint)phasedArrayConventionalContextGroup.CurrentStoppingAcquisitionId);
                    envelopeConfiguration.ClearDataOnId(pipelineConfigurationIds);
                }
                singleContextAScanConfiguration.ClearEnvelopeDataRequested += clearEnvelopData;
                // The unsubscription is registered as a disposable of the builder. Disposing it
                // detaches the handler from the A-scan configuration.
                AddDisposable(new DelegatedDisposer(() =>
                {
                    singleContextAScanConfiguration.ClearEnvelopeDataRequested -= clearEnvelopData;
                }));
                // Moving the tail to the envelope node makes the sampler follow the envelope
                // instead of the filter.
                lastFilterConfigurationNode = envelopeCreatorAndBackupNode;
            }
            //Create sampling node (fixed rate)
            ConfigurationNode samplerNode = ChainSampler(lastFilterConfigurationNode);

            // With a C-scan, the chainer appends C-scan production and its built tail becomes the
            // new tail. The type filter then lets only A-scan and C-scan point data continue to
            // the queue.
            if(cscanConfig != null)
            {
                //Multi outputs to both pipelineOutput and GPUCScanGenerator, so create chain manually.
                var cscanChainer = new ConfigurationTreeNodeChainer(samplerNode);
                cscanChainer.ChainCScanDataProduction(cscanConfig);
                samplerNode = cscanChainer.Build().Item2;
                DataTypeFilterConfiguration aScanFilter = new DataTypeFilterConfiguration(PipelineType.Ultrasound,
                    new[] { DataTypeFilterConfiguration.DataTypes.AScan, DataTypeFilterConfiguration.DataTypes.CScanPoint });
                samplerNode = samplerNode.Chain(aScanFilter);
            }

            // Stored so the matching post-fifo call can hand the envelope ids to the A-scan
            // output.
            PreFifoInfo preFifoInfo = new PreFifoInfo
            {
                EnvelopeMinId = envelopeIdMin,
                EnvelopeMaxId = envelopeIdMax,
            };
            _preFifoInfos.Add(preFifoInfo);

            return Tuple.Create(firstFilterConfigurationNode, samplerNode);
        }

        protected override Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupPostFifoPreOutputBranch(
            ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
        {
            // Requires exactly one more pre-fifo record than post-fifo records. Two pre calls and
            // one post call give lastIndex 1, which matches a count of 1. With no pre call,
            // lastIndex is -1 and the check always throws.
            int lastIndex = _preFifoInfos.Count - 1;
            if(lastIndex != _postFifoInfos.Count)
            {
                throw new InvalidOperationException("Must match pre-fifo and post-fifo call.");
            }
            PreFifoInfo preFifoInfo = _preFifoInfos[lastIndex];

            // The same per-group limits as in the pre-fifo step are checked again here, since this
            // method reads the configuration on its own.
            IReadOnlyList<SingleContextAScanConfiguration> singleContextAScans = byGroupConfigurations.SingleContextAScans;
            if(singleContextAScans.Count > 1)
            {
                throw new NotSupportedException("Multiple AScan 60Hz configurations for same group is not supported.");
            }
            SingleContextAScanConfiguration singleContextAScanConfiguration = singleContextAScans.First();
            IReadOnlyList<SingleContextCScanDataConfiguration> singleContextCScanDatas = byGroupConfigurations.SingleContextCScanDatas;
            if(singleContextCScanDatas.Count > 1)
            {
                throw new NotSupportedException("Multiple CScan 60Hz configurations for same group is not supported.");
            }
            SingleContextCScanDataConfiguration cscanConfig = singleContextCScanDatas.FirstOrDefault();
            if(byGroupConfigurations.GateWindows.Count > 1)
            {
                throw new NotSupportedException("Multiple GateWindow 60Hz configurations for same group is not supported.");
            }
            GateWindowConfiguration gateConfig = byGroupConfigurations.GateWindows.FirstOrDefault();

            // Control invalid data id range: [  _, ultrasoundFirstDataId)
            Tuple<uint, uint> dataLayerContextIdRange = GetDataLayerContextIdRange(phasedArrayConventionalContextGroup);
            SingleContextAScanOutput.ConstructorParameters singleAScanParamters =
                new SingleContextAScanOutput.ConstructorParameters
                {
                    DestinationIdToContextId = index => ContextIdConverter.FromDataComponent(index).ContextId,
                    UltrasoundPositionCorrectionLevel = singleContextAScanConfiguration.PositionCorrectionLevel,
                    ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
                    DataLayerValidIdRange = dataLayerContextIdRange,
                    GroupDataID = singleContextAScanConfiguration.GroupDataID,
                };
            if(singleContextAScanConfiguration.IsEnvelopeEnabled)
            {
                singleAScanParamters.LowerEnvelopeId = preFifoInfo.EnvelopeMinId;
                singleAScanParamters.UpperEnvelopeId = preFifoInfo.EnvelopeMaxId;
            }

            var postFifoInfo = new PostFifoInfo
            {
                SingleAScanParamters = singleAScanParamters,
            };
            // Gate and C-scan parameters stay null when absent; AddCycleOutputs skips null
            // entries.
            if(gateConfig != null)
            {
                GateSynchronizationOutput.ConstructorParameters gateWindowConstructorParameters =
                    new GateSynchronizationOutput.ConstructorParameters
                    {
                        ThreadSafeGateWindowList = gateConfig,
                        ContextIdConverter = ContextIdConverter,
                        CorrectionType = gateConfig.CorrectionType,
                        DataLayerValidIdRange = dataLayerContextIdRange,
                        GroupDataId = gateConfig.GroupDataID,
                        ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
                    };
                postFifoInfo.GateWindowConstructorParameters = gateWindowConstructorParameters;
            }
            if(cscanConfig != null)
            {
                SingleContextCScanOutput.ConstructorParameters singleContextCScanConstructorParameters =
                    new SingleContextCScanOutput.ConstructorParameters
                    {
                        Configurations = cscanConfig.Configurations,
                        ContextIdConverter = ContextIdConverter,
                        RowIdConverter = null,
                        ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
                        DataLayerValidIdRange = dataLayerContextIdRange,
                    };
                postFifoInfo.SingleContextCScanConstructorParameters = singleContextCScanConstructorParameters;
            }

            _postFifoInfos.Add(postFifoInfo);

            // No nodes are built after the fifo. Only the parameters are recorded here, and
            // CreatePhasedArrayGroupBranch ignores this return value.
            return null;
        }

        protected override Tuple<ConfigurationNode, ConfigurationNode>
            CreateTotalFocusingMethodGroupPreFifoBranch(ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration, TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
        {
            throw new NotSupportedException("Total focusing method data should not be produced at 60Hz.");
        }

        protected override Tuple<ConfigurationNode, ConfigurationNode>
            CreateTotalFocusingMethodGroupPostFifoPreOutputBranch(ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration, TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
        {
            throw new NotSupportedException("Total focusing method data should not be produced at 60Hz.");
        }

        /// <summary>
        /// Throws unless at least one post-fifo step has run. Every recorded PostFifoInfo
        /// contributes its A-scan parameters. The C-scan and gate lists get entries only where
        /// those were configured, so they can be shorter or empty.
        /// </summary>
        protected override void AddCycleOutputs(BusinessCycleOutputs businessCycleOutputs)
        {
            if(_postFifoInfos.Count == 0)
            {
                throw new InvalidOperationException("Must create post-fifo first.");
            }
            businessCycleOutputs.ThrowIfNull(nameof(businessCycleOutputs));

            List<SingleContextAScanOutput.ConstructorParameters> singleAScanParameters =
                            new List<SingleContextAScanOutput.ConstructorParameters>();
            List<SingleContextCScanOutput.ConstructorParameters> singleCScanConstructorParameters =
                new List<SingleContextCScanOutput.ConstructorParameters>();
            List<GateSynchronizationOutput.ConstructorParameters> gateWindowConstructorParameters =
                new List<GateSynchronizationOutput.ConstructorParameters>();
            foreach(var postFifoInfo in _postFifoInfos)
            {
                singleAScanParameters.Add(postFifoInfo.SingleAScanParamters);
                if(postFifoInfo.SingleContextCScanConstructorParameters != null)
                {
                    singleCScanConstructorParameters.Add(postFifoInfo.SingleContextCScanConstructorParameters);
                }
                if(postFifoInfo.GateWindowConstructorParameters != null)
                {
                    gateWindowConstructorParameters.Add(postFifoInfo.GateWindowConstructorParameters);
                }
            }
            businessCycleOutputs.InitializeOutput(singleAScanParameters, singleCScanConstructorParameters,
                gateWindowConstructorParameters);
        }

        /// <summary>
        /// The call order matters. The pre-fifo chain comes first, then the paced queue on its tail
        /// and a dequeuer tree from that queue. The post-fifo step must come next, because it
        /// consumes the record the pre-fifo step just added. Finally the outputs are built and
        /// chained to the dequeuer's source node.
        /// </summary>
        protected override ConfigurationNode CreatePhasedArrayGroupBranch(
            DataConfiguration.BusinessCycleDataHandler businessCycleDataHandler,
            ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
        {
            Tuple<ConfigurationNode, ConfigurationNode> preFifo =
                CreatePhasedArrayGroupPreFifoBranch(byGroupConfigurations, encoderConfiguration,
                phasedArrayConventionalContextGroup);

            //Fifo (pacer)
            PipelineConnectionQueueConfiguration fifoConfig = ChainPacedQueue(preFifo.Item2);
            ConfigurationTree dequeuerTree = CreateDequeuerTree(fifoConfig);

            CreatePhasedArrayGroupPostFifoPreOutputBranch(byGroupConfigurations, encoderConfiguration,
                phasedArrayConventionalContextGroup);

            //Outputs
            BusinessCycleOutputs businessCycleOutputs = new BusinessCycleOutputs(businessCycleDataHandler);

            AddCycleOutputs(businessCycleOutputs);

            ChainBusinessOutput(dequeuerTree.SourceNode, businessCycleOutputs);
            // The entry is the first filter node; the outputs hang off the separate dequeuer tree.
            return preFifo.Item1;
        }

        protected override ConfigurationNode CreateTotalFocusingMethodGroupBranch(
            DataConfiguration.BusinessCycleDataHandler businessCycleDataHandler,
            ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration,
            TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
        {
            throw new NotSupportedException("Total focusing method data should not be produced at 60Hz.");
        }

        #region FilterChain

        /// <summary>
        /// Treated as multi-output when a C-scan source or a gate window exists. The C-scan source
        /// is used only to decide that flag. The base overload receives a null first argument
        /// together with the position-corrected id offset.
        /// </summary>
        private void ChainContextFilter(SingleContextAScanConfiguration singleContextAScanConfiguration,
            SingleContextCScanDataConfiguration singleContextCScanDataConfiguration,
            GateWindowConfiguration gateWindowConfiguration, PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup,
            out ConfigurationNode firstFilterConfigurationNode, out ConfigurationNode lastFilterConfigurationNode)
        {
            SourceConfiguration aScanSourceConfiguration = singleContextAScanConfiguration.Source;
            SourceConfiguration cScanSourceConfiguration = singleContextCScanDataConfiguration?.Source;
            GateWindowConfiguration gateWindowConfig = gateWindowConfiguration;
            bool multiOutput = cScanSourceConfiguration != null || gateWindowConfig != null;

            ChainContextFilter(null,
                aScanSourceConfiguration, phasedArrayConventionalContextGroup, PositionCorrectedDataIdOffset, true,
                multiOutput, false, out firstFilterConfigurationNode, out lastFilterConfigurationNode);
        }

        #endregion
        #region Nested Classes

        /// <summary>
        /// Envelope ids chosen in the pre-fifo step; both are uint.MaxValue when the envelope is
        /// disabled.
        /// </summary>
        private class PreFifoInfo
        {
            public uint EnvelopeMinId
            {
                get; set;
            }

            public uint EnvelopeMaxId
            {
                get; set;
            }
        }

        /// <summary>
        /// Output constructor parameters collected by the post-fifo step. A-scan parameters are
        /// always set, while C-scan and gate parameters may be null.
        /// </summary>
        private class PostFifoInfo
        {
            public SingleContextAScanOutput.ConstructorParameters SingleAScanParamters
            {
                get; set;
            }

            public SingleContextCScanOutput.ConstructorParameters SingleContextCScanConstructorParameters
            {
                get; set;
            }

            public GateSynchronizationOutput.ConstructorParameters GateWindowConstructorParameters
            {
                get; set;
            }
        }

        #endregion
    }

    #endregion
}
