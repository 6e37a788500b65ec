/*
 * Builds the 5 Hz business-cycle acquisition branch of the pipeline for one context group, either
 * phased array/conventional or total focusing method (TFM). The static checks decide whether the
 * branch exists at all: a cycle handler must be present, plus C-scan data, valid encoders or box
 * gate data. Each per-group entry point validates its configurations, then a private builder
 * chains a filter, a sampler, data production, a type filter and a paced queue with its dequeuer
 * tree, and ends with a BusinessCycleOutputs node. Calibration encoders skip the sampler-to-queue
 * segment, and tick-based encoders add an out-of-patch filter built from the data area limits
 * accessor. The multi-group overrides throw NotSupportedException, and the GPU and historical
 * branches are reported as not needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Pipeline.Factory.Outputs;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawData;
using Minoza.Model.Inspection;


using BaseUtil.Net.Extensions;

using WinUtil.Net.Linq;
namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition
{
   /// <summary>
   /// Defines how to build a branch for 5Hz acquisition.
   /// </summary>
   internal class BusinessCycleBranchBuilder5Hz : BusinessAcquisitionBranchBuilderBase
   {
      private const bool UseDataComponentPatchPositionForEncoderReadings = false;
      /// <summary>
      /// Offset handed to ChainContextFilter in the phased array path. It is applied by that base
      /// helper, not by code in this class.
      /// </summary>
      private const ushort PositionCorrectedDataIdOffset = 2048;
      /// <summary>
      /// Added to the data-component ID of the TFM group's first context to form the destination ID
      /// of the zone C-scan production. The same value is also passed to the chainer. Public, so
      /// other code can compute the same ID.
      /// </summary>
      public const uint TotalFocusingMethodMaximumAmplitudeIdOffset = 20000;
      /// <summary>
      /// Invoked each time an out-of-patch filter is created, so the filter gets the data area
      /// limits current at branch build time rather than at construction time. Item1 is read as the
      /// minimum position and Item2 as the maximum.
      /// </summary>
      private readonly Func<Tuple<Position, Position>> _dataAreaPositionsLimitsAccessor;
      /// <summary>
      /// Used only for the TFM C-scan outputs. The phased array C-scan output is given a null row
      /// ID converter instead.
      /// </summary>
      private readonly IRowIdConverter _rowIdConverter;

      /// <summary>
      /// Specifies the frequency for 5Hz acquisition.
      /// </summary>
      protected override PipelineConnectionQueueConfiguration.DequeueFrequency TargetFrequency
      {
         // The base class uses this to choose the queue frequency for this builder. Every other 5
         // Hz specific behavior in the class comes from the overrides below.
         get { return PipelineConnectionQueueConfiguration.DequeueFrequency.Target5Hz; }
      }

      /// <summary>Initializes a new instance of the <see cref="BusinessCycleBranchBuilder5Hz"/> class.</summary>
      /// <param name="contextGroups">The List of context group.</param>
      /// <param name="dataArea">The data area.</param>
      /// <param name="contextIdConverter">The context id converter.</param>
      /// <param name="rowIdConverter">The row id converter.</param>
      /// <param name="acquisitionConfiguration">The acquisition configuration.</param>
      /// <param name="trackingContextChangedEventRaiser">The tracking context changed event raiser.</param>
      /// <param name="deviceCapabilities">The device capabilities list.</param>
      /// <param name="dataAreaPositionsLimitsAccessor"> Function to access the data area position limits.</param>
      /// <param name="dataLayerGroups">The data layer context group list.</param>
      /// <param name="creationMode">The creation mode.</param>
      public BusinessCycleBranchBuilder5Hz(IContextGroupList contextGroups, IDataArea dataArea, IContextIdConverter contextIdConverter, IRowIdConverter rowIdConverter,
                                           DataComponent.IAcquisitionConfiguration acquisitionConfiguration, ITrackingContextChangedEventRaiser trackingContextChangedEventRaiser,
                                           DeviceCapabilities deviceCapabilities, Func<Tuple<Position, Position>> dataAreaPositionsLimitsAccessor,
                                           IReadOnlyList<Group> dataLayerGroups, CreationMode creationMode)
         : base(contextGroups, dataArea, contextIdConverter, acquisitionConfiguration, trackingContextChangedEventRaiser, deviceCapabilities, dataLayerGroups, creationMode, nameof(BusinessCycleBranchBuilder5Hz))
      {
         // Only the two arguments this class stores are checked here. Both are used later, while a
         // branch is being built, so a null would otherwise surface far from the constructor call.
         rowIdConverter.ThrowIfNull(nameof(rowIdConverter));
         dataAreaPositionsLimitsAccessor.ThrowIfNull(nameof(dataAreaPositionsLimitsAccessor));

         _rowIdConverter = rowIdConverter;
         _dataAreaPositionsLimitsAccessor = dataAreaPositionsLimitsAccessor;
      }

      #region Serial Build
      /// <summary>
      /// Determines if the pipeline branch is needed based on the data configuration.
      /// </summary>
      /// <param name="dataConfiguration">   The data configuration.</param>
      /// <returns>  True if the 5Hz branch is needed.</returns>
      public static bool IsBranchNeeded(DataConfiguration dataConfiguration)
      {
         // The cycle handler is mandatory. Without it the method returns false whatever data is
         // configured.
         bool hasCycleHandler = dataConfiguration.CycleHandler != null;
         bool hasCScanDatas = dataConfiguration.SingleContextCScanDatas != null && dataConfiguration.SingleContextCScanDatas.Count > 0;
         // A null encoder configuration gives null through the ?. operator, which ?? turns into
         // false. So a missing configuration counts the same as an invalid one.
         bool hasEncoders = dataConfiguration.EncoderConfiguration?.IsValid() ?? false;
         bool hasBoxGate = dataConfiguration.BoxGateDatas != null && dataConfiguration.BoxGateDatas.Count > 0;
         // Example: a cycle handler plus only box gate data gives true. C-scan, encoders and box
         // gate all absent gives false, even with a cycle handler.
         return hasCycleHandler && (hasCScanDatas || hasEncoders || hasBoxGate);
      }

      /// <summary>
      /// Determines if a group configuration will be in the 5Hz pipeline.
      /// </summary>
      /// <param name="byGroupConfiguration">   The group configuration.</param>
      /// <returns> True if the 5Hz data processing is needed.</returns>
      public static bool IsSingleGroupConfigurationValid(ByGroupConfigurations byGroupConfiguration)
      {
         // Returns true only when the group has at least one single-context C-scan entry. Unlike
         // IsBranchNeeded, box gate data or encoders alone do not make a group qualify here.
         return !(byGroupConfiguration.SingleContextCScanDatas.IsNullOrEmpty())
                && byGroupConfiguration.SingleContextCScanDatas.Count > 0;
      }
      #endregion

      /// <summary>
      /// Indicates if the 5Hz branch is needed based on the data configuration.
      /// </summary>
      /// <param name="dataConfiguration"> The data configuration.</param>
      /// <returns> True if the 5Hz data processing is needed.</returns>
      protected override bool GetIsBranchNeeded(DataConfiguration dataConfiguration)
      {
         // The instance override just forwards to the static check, so callers with and without an
         // instance get the same answer.
         return IsBranchNeeded(dataConfiguration);
      }

      /// <summary>
      /// Indicates if the 5Hz branch is needed based on the group configuration.
      /// </summary>
      /// <param name="byGroupConfiguration"> The group configuration.</param>
      /// <returns> True if the 5Hz data processing is needed for the group.</returns>
      protected override bool IsBranchNeeded(ByGroupConfigurations byGroupConfiguration)
      {
         // Per-group decision. It is stricter than the configuration-wide check because it looks
         // only at C-scan data.
         return IsSingleGroupConfigurationValid(byGroupConfiguration);
      }

      /// <summary>
      /// Indicates if the 5Hz GPU branch is needed based on the data configuration.
      /// </summary>
      /// <param name="dataConfiguration"> The data configuration.</param>
      /// <returns>false.</returns>
      protected override bool IsGpuBranchNeeded(DataConfiguration dataConfiguration)
      {
         // The 5 Hz branch never has a GPU variant, whatever the configuration holds.
         return false;
      }

      /// <summary>
      /// Indicates if the 5Hz cycle branch is needed based on the data configuration.
      /// </summary>
      /// <param name="dataConfiguration"> The data configuration.</param>
      /// <returns> True if the 5Hz data processing is needed.</returns>
      protected override bool GetIsCycleBranchNeeded(DataConfiguration dataConfiguration)
      {
         // The cycle branch is needed exactly when the branch as a whole is needed. Both therefore
         // follow the same cycle handler and data rules.
         return GetIsBranchNeeded(dataConfiguration);
      }

      /// <summary>
      /// Indicates if the 5Hz historical branch is needed based on the data configuration.
      /// </summary>
      /// <param name="dataConfiguration"> The data configuration.</param>
      /// <returns>false.</returns>
      protected override bool GetIsHistoricalBranchNeeded(DataConfiguration dataConfiguration)
      {
         // No historical branch is ever built at this frequency.
         return false;
      }

      /// <summary>
      /// Multi-group branches are not supported for 5Hz acquisition.
      /// </summary>
      /// <param name="byGroupConfigurations"> The group configuration.</param>
      /// <param name="encoderConfiguration"> The encoder configuration.</param>
      /// <param name="phasedArrayConventionalContextGroup"> The context group.</param>
      /// <returns> Never returns.</returns>
      protected override Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupPreFifoBranch(ByGroupConfigurations byGroupConfigurations,
                                                         EncoderConfiguration encoderConfiguration, PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
      {
         // The pre-FIFO/post-FIFO split is not used at 5 Hz. Instead, CreatePhasedArrayGroupBranch
         // builds the whole chain, queue included, in one pass.
         throw new NotSupportedException("Multi-group 5Hz is not supported");
      }

      /// <summary>
      /// Post-FIFO half of the same multi-group split. Like the pre-FIFO half, it always throws, so
      /// the single-group path is the only supported one for phased array groups.
      /// </summary>
      protected override Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupPostFifoPreOutputBranch(
         ByGroupConfigurations byGroupConfigurations,
         EncoderConfiguration encoderConfiguration,
         PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
      {
         throw new NotSupportedException("Multi-group 5Hz is not supported");
      }

      /// <summary>
      /// Multi-group branches are not supported for 5Hz acquisition.
      /// </summary>
      /// <param name="byGroupConfigurations"> The group configuration.</param>
      /// <param name="encoderConfiguration"> The encoder configuration.</param>
      /// <param name="totalFocusingMethodContextGroup"> The context group.</param>
      /// <returns> Never returns.</returns>
      protected override Tuple<ConfigurationNode, ConfigurationNode> CreateTotalFocusingMethodGroupPreFifoBranch(
         ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration, TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
      {
         // TFM counterpart of the phased array pre-FIFO override. It always throws, and
         // CreateTotalFocusingMethodGroupBranch builds the complete chain instead.
         throw new NotSupportedException("Multi-group 5Hz is not supported");
      }

      /// <summary>
      /// Multi-group branches are not supported for 5Hz acquisition.
      /// </summary>
      /// <param name="byGroupConfigurations"> The group configuration.</param>
      /// <param name="encoderConfiguration"> The encoder configuration.</param>
      /// <param name="totalFocusingMethodContextGroup"> The context group.</param>
      /// <returns> Never returns.</returns>
      protected override Tuple<ConfigurationNode, ConfigurationNode> CreateTotalFocusingMethodGroupPostFifoPreOutputBranch(
         ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration, TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
      {
         // Always throws. The TFM chain is built, outputs included, by
         // CreateTotalFocusingMethodGroupBranchForSingleContextData.
         throw new NotSupportedException("Multi-group 5Hz is not supported");
      }

      /// <summary>
      /// Multi-group cycle outputs are not supported for 5Hz acquisition.
      /// </summary>
      /// <param name="businessCycleOutputs"> The business cycle outputs.</param>
      protected override void AddCycleOutputs(BusinessCycleOutputs businessCycleOutputs)
      {
         // Outputs are never collected here. Each group branch creates and chains its own
         // BusinessCycleOutputs node at the tail of its chain.
         throw new NotSupportedException("Multi-group 5Hz is not supported");
      }


      /// <summary>
      /// Create a branch for a 5Hz phased array context group using grouped configurations.
      /// </summary>
      /// <param name="businessCycleDataHandler"> The business cycle data handler.</param>
      /// <param name="byGroupConfigurations"> The group configuration.</param>
      /// <param name="encoderConfiguration"> The encoder configuration.</param>
      /// <param name="phasedArrayConventionalContextGroup"> The phased array context group.</param>
      /// <returns> The tree node for construct the pipeline.</returns>
      protected override ConfigurationNode CreatePhasedArrayGroupBranch(DataConfiguration.BusinessCycleDataHandler businessCycleDataHandler,
                                                                        ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration,
                                                                        PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
      {
         // Either list may be null. Each is checked before use below.
         IReadOnlyList<SingleContextCScanDataConfiguration> cScanDataConfigurations = byGroupConfigurations.SingleContextCScanDatas;
         IReadOnlyList<SingleContextAScanConfiguration> aScanConfigurations = byGroupConfigurations.SingleContextAScans;
         // Only the first gate window is used. A null list or an empty one leaves this null, and
         // then no gate output is created.
         GateWindowConfiguration gateWindowConfiguration = byGroupConfigurations.GateWindows?.FirstOrDefault();

         SingleContextCScanDataConfiguration singleContextCScanDataConfiguration = null;
         SingleContextAScanConfiguration singleContextAScanConfiguration = null;
         if (cScanDataConfigurations != null)
         {
            // At most one C-scan configuration per group is accepted. Two or more throw before any
            // node is built.
            if (cScanDataConfigurations.Count > 1)
            {
               throw new NotSupportedException("Multiple 5Hz configurations for same group is not supported.");
            }

            singleContextCScanDataConfiguration = cScanDataConfigurations.FirstOrDefault();
         }

         if (aScanConfigurations != null)
         {
            // Unlike C-scan, several A-scan configurations do not throw. Only the first is used
            // and the rest are ignored.
            singleContextAScanConfiguration = aScanConfigurations.FirstOrDefault();
         }

         // An A-scan configuration alone does not satisfy this check. With no C-scan and invalid
         // encoders the method throws even when an A-scan is configured. encoderConfiguration is
         // dereferenced here without a null check, so callers must pass an instance.
         if (singleContextCScanDataConfiguration == null && !encoderConfiguration.IsValid())
         {
            throw new ArgumentException("Reading configuration get no cscan and no encoders.");
         }

         // The returned node is the head of the chain. The business output is attached at its tail
         // inside CreateGroupBranch.
         return CreateGroupBranch(singleContextCScanDataConfiguration, singleContextAScanConfiguration, gateWindowConfiguration, phasedArrayConventionalContextGroup,
            encoderConfiguration, businessCycleDataHandler);
      }

      /// <summary>
      /// Create a branch for a 5Hz Total Focusing Method context group using grouped configurations.
      /// </summary>
      /// <param name="businessCycleDataHandler"> The business cycle data handler.</param>
      /// <param name="byGroupConfigurations"> The group configuration.</param>
      /// <param name="encoderConfiguration"> The encoder configuration.</param>
      /// <param name="totalFocusingMethodContextGroup"> The Total Focusing Method context group.</param>
      /// <returns> The tree node for construct the pipeline.</returns>
      protected override ConfigurationNode CreateTotalFocusingMethodGroupBranch(DataConfiguration.BusinessCycleDataHandler businessCycleDataHandler,
                                                         ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration,
                                                         TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
      {
         IReadOnlyList<SingleContextCScanDataConfiguration> cScanDataConfigurations = byGroupConfigurations.SingleContextCScanDatas;
         IReadOnlyList<BoxGateDataConfiguration> boxGateConfigurationConfigurations = byGroupConfigurations.BoxGateDatas;
         // The single-configuration limit applies separately to C-scan and to box gate. One of
         // each is allowed together.
         if ((cScanDataConfigurations != null && cScanDataConfigurations.Count > 1) || (boxGateConfigurationConfigurations != null && boxGateConfigurationConfigurations.Count > 1))
         {
            throw new NotSupportedException("Multiple 5Hz configurations for same group is not supported.");
         }

         SingleContextCScanDataConfiguration singleContextCScanDataConfiguration = cScanDataConfigurations?.FirstOrDefault();
         BoxGateDataConfiguration boxGateConfiguration = boxGateConfigurationConfigurations?.FirstOrDefault();
         // Box gate data counts as enough here, unlike the phased array path where only C-scan or
         // valid encoders pass.
         if (singleContextCScanDataConfiguration == null && boxGateConfiguration == null && !encoderConfiguration.IsValid())
         {
            throw new ArgumentException("Reading configuration get no cscan and no encoders.");
         }

         // All validated configurations, some possibly null, are handed on. The private builder
         // decides which nodes and outputs to create from which ones are present.
         return CreateTotalFocusingMethodGroupBranchForSingleContextData(
            singleContextCScanDataConfiguration, totalFocusingMethodContextGroup, boxGateConfiguration, encoderConfiguration, businessCycleDataHandler);
      }

      private ConfigurationNode CreateGroupBranch(SingleContextCScanDataConfiguration singleContextCScanDataConfiguration,
                                                  SingleContextAScanConfiguration singleContextAScanConfiguration,
                                                  GateWindowConfiguration gateWindowConfiguration,
                                                  PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, EncoderConfiguration encoderConfiguration,
                                                  DataConfiguration.BusinessCycleDataHandler dataHandler)
      {
         // These three flags decide every optional node and output below. They are computed once,
         // so changes to the configurations after this point do not affect the chain.
         bool doesNeedCScan = singleContextCScanDataConfiguration != null;
         bool doesNeedAScan = singleContextAScanConfiguration != null;
         bool doesNeedEncoders = encoderConfiguration.IsValid();
         // The C-scan source is preferred. The A-scan source is used only when there is no C-scan
         // configuration.
         SourceConfiguration singleContextDataConfigurationSource = GetSingleContextDataConfigurationSource(singleContextCScanDataConfiguration, singleContextAScanConfiguration);

         ConfigurationNode firstConfigurationNode;
         ConfigurationNode lastDequeuerNode;
         // With a data source, a context filter starts the chain and returns both its first and
         // last nodes. Without one, the branch carries encoder data only, through a single
         // RF-level type filter that is both head and tail.
         if (singleContextDataConfigurationSource != null)
         {
            ChainContextFilter(null, singleContextDataConfigurationSource, phasedArrayConventionalContextGroup, PositionCorrectedDataIdOffset, doesNeedAScan,
                               doesNeedCScan, doesNeedEncoders, out firstConfigurationNode, out lastDequeuerNode);
         }
         else
         {
            firstConfigurationNode = new ConfigurationNode(
               new DataTypeFilterConfiguration(PipelineType.Rf, new[] { DataTypeFilterConfiguration.DataTypes.Encoder }));
            lastDequeuerNode = firstConfigurationNode;
         }
         // For a calibration encoder the sampler, production, type filter and paced queue are all
         // skipped. Outputs then attach directly after the first filter segment.
         if (!encoderConfiguration.IsCalibrationEncoder)
         {
            // The sampler comes before production, so C-scan data is produced only from the items
            // that pass sampling.
            lastDequeuerNode = ChainSampler(lastDequeuerNode);
            // The business-level type filter is added only when C-scan or A-scan data is present.
            // A gate window or encoders alone do not add it.
            if (doesNeedCScan || doesNeedAScan)
            {
               List<DataTypeFilterConfiguration.DataTypes> typesToKeep = new List<DataTypeFilterConfiguration.DataTypes>();
               if (doesNeedCScan)
               {
                  ConfigurationTreeNodeChainer treeNodeChainer = new ConfigurationTreeNodeChainer(lastDequeuerNode);
                  treeNodeChainer.ChainCScanDataProduction(singleContextCScanDataConfiguration);
                  // The chainer's Build returns a pair whose second item is the new tail. Chaining
                  // continues from there so later nodes follow the production node.
                  lastDequeuerNode = treeNodeChainer.Build().Item2;

                  typesToKeep.Add(DataTypeFilterConfiguration.DataTypes.CScanData);
               }

               if (gateWindowConfiguration != null)
               {
                  // Gate output relies on C-scan points, so these are kept whenever a gate window
                  // exists. Without this entry the filter would drop them.
                  typesToKeep.Add(DataTypeFilterConfiguration.DataTypes.CScanPoint);
               }

               if (doesNeedEncoders)
               {
                  typesToKeep.Add(DataTypeFilterConfiguration.DataTypes.Encoder);
               }

               if (doesNeedAScan)
               {
                  typesToKeep.Add(DataTypeFilterConfiguration.DataTypes.AScan);
               }

               // Example: C-scan, gate window and encoders without A-scan keep CScanData,
               // CScanPoint and Encoder, in that order. Any other data type stops here.
               DataTypeFilterConfiguration endOfTriggerDataTypeFilterConfiguration =
                  new DataTypeFilterConfiguration(PipelineType.Business, typesToKeep.ToArray());
               lastDequeuerNode = lastDequeuerNode.Chain(endOfTriggerDataTypeFilterConfiguration);
            }

            // The paced queue is chained onto the filtered stream. The source node of the dequeuer
            // tree built on it becomes the new tail, so everything chained afterwards attaches on
            // the dequeue side.
            PipelineConnectionQueueConfiguration fifoQueueNode = ChainPacedQueue(lastDequeuerNode);
            lastDequeuerNode = CreateDequeuerTree(fifoQueueNode).SourceNode;
         }

         List<EncoderDataOutput.ConstructorParameters> encoderDataOutputConstructorParameters = new List<EncoderDataOutput.ConstructorParameters>();
         if (doesNeedEncoders)
         {
            // This is called before EncoderIdentifiers is read, so any encoders it adds to the
            // configuration are included in the identifiers used just below.
            encoderConfiguration.AddInspectionEncoders();
            IReadOnlyList<EncoderIdentifier> identifiers = encoderConfiguration.EncoderIdentifiers;
            // The lambda captures index and increments it once per identifier. ToList forces the
            // whole sequence at once, so three identifiers get indices 0, 1 and 2 in list order.
            int index = 0;
            List<EncoderDataOutput.ConstructorParameters> parameters = identifiers.Select(identifier => new EncoderDataOutput.ConstructorParameters
                                                                                                        {
                                                                                                           DataComponentIndex = index++,
                                                                                                           Identifier = identifier,
                                                                                                           DataArea = encoderConfiguration.DataArea,
                                                                                                           AcquisitionRate = OutputRate,
                                                                                                           Encoding = encoderConfiguration.Encoding,
                                                                                                           ObservablePipelineConfiguration =
                                                                                                              phasedArrayConventionalContextGroup,
                                                                                                           Calibration = encoderConfiguration.IsCalibrationEncoder
                                                                                                        }).ToList();
            encoderDataOutputConstructorParameters.AddRange(parameters);
            // Added after the queue, so out-of-patch filtering applies on the dequeue side, before
            // the business output. It is a no-op unless the encoders are tick-based and not for
            // calibration.
            lastDequeuerNode = ChainOutOfPatchFilterConfigurationIfRequired(encoderConfiguration, lastDequeuerNode);
         }

         // Computed once and shared by the A-scan, C-scan and gate outputs of this group, so all
         // three use the same valid ID range.
         Tuple<uint, uint> dataLayerContextIdRange = GetDataLayerContextIdRange(phasedArrayConventionalContextGroup);

         List<SingleContextAScanOutput.ConstructorParameters> singleContextAScanConstructorParameters = new List<SingleContextAScanOutput.ConstructorParameters>();
         if (doesNeedAScan)
         {
            // The converter lambda is stored rather than run, so the mapping from data-component
            // index to context ID happens when the output calls it, not at build time.
            SingleContextAScanOutput.ConstructorParameters singleContextAScanConstructorParameter =
               new SingleContextAScanOutput.ConstructorParameters
               {
                  DestinationIdToContextId = (index) => ContextIdConverter.FromDataComponent(index).ContextId,
                  UltrasoundPositionCorrectionLevel = singleContextAScanConfiguration.PositionCorrectionLevel,
                  GroupDataID = singleContextAScanConfiguration.GroupDataID,
                  ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
                  DataLayerValidIdRange = dataLayerContextIdRange,
               };
            singleContextAScanConstructorParameters.Add(singleContextAScanConstructorParameter);
         }

         List<SingleContextCScanOutput.ConstructorParameters> singleContextCScanConstructorParameters = new List<SingleContextCScanOutput.ConstructorParameters>();
         if (doesNeedCScan)
         {
            ContextTracker contextTrackerTuple = null;
            // Normal sources keep one context and get no context tracker. Every other source type
            // tracks context changes through the event raiser.
            if (singleContextCScanDataConfiguration.Source.Context.Type != SourceContextConfiguration.SourceType.Normal)
            {
               // The tracker is created with the builder's shared event raiser and context ID
               // converter. A tracking output can therefore report context changes through the
               // same raiser the base class received.
               contextTrackerTuple = new ContextTracker(TrackingContextChangedEventRaiser, ContextIdConverter);
            }

            SingleContextCScanOutput.ConstructorParameters singleContextCScanConstructorParameter =
               new SingleContextCScanOutput.ConstructorParameters
               {
                  Configurations = singleContextCScanDataConfiguration.Configurations,
                  ContextIdConverter = ContextIdConverter,
                  RowIdConverter = null,
                  ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
                  ContextTracker = contextTrackerTuple,
                  DataLayerValidIdRange = dataLayerContextIdRange,
                  GroupDataID = singleContextCScanDataConfiguration.GroupDataID
               };
            singleContextCScanConstructorParameters.Add(singleContextCScanConstructorParameter);
         }

         List<GateSynchronizationOutput.ConstructorParameters> gateOutputConstructorParameters = new List<GateSynchronizationOutput.ConstructorParameters>();
         if (gateWindowConfiguration != null)
         {
            GateSynchronizationOutput.ConstructorParameters outputGateConstructorParameter = new GateSynchronizationOutput.ConstructorParameters
                                                                                             {
                                                                                                ThreadSafeGateWindowList = gateWindowConfiguration,
                                                                                                ContextIdConverter = ContextIdConverter,
                                                                                                CorrectionType = gateWindowConfiguration.CorrectionType,
                                                                                                DataLayerValidIdRange = dataLayerContextIdRange,
                                                                                                GroupDataId = gateWindowConfiguration.GroupDataID,
                                                                                                ObservablePipelineConfiguration = phasedArrayConventionalContextGroup
                                                                                             };
            gateOutputConstructorParameters.Add(outputGateConstructorParameter);
         }

         // All four lists are passed even when empty. Each one holds at most one entry here,
         // except the encoder list, which has one entry per encoder identifier.
         BusinessCycleOutputs businessCycleOutputs = new BusinessCycleOutputs(dataHandler);
         businessCycleOutputs.InitializeOutput(singleContextCScanConstructorParameters, singleContextAScanConstructorParameters, gateOutputConstructorParameters,
                                               encoderDataOutputConstructorParameters, false);

         // The output node goes at the current tail: after the dequeuer tree, or directly after
         // the first filter for calibration. The method then returns the head.
         ChainBusinessOutput(lastDequeuerNode, businessCycleOutputs);
         return firstConfigurationNode;
      }

      private static SourceConfiguration GetSingleContextDataConfigurationSource(SingleContextCScanDataConfiguration singleContextCScanDataConfiguration, SingleContextAScanConfiguration singleContextAScanConfiguration)
      {
         SourceConfiguration configurationACScanSource = singleContextCScanDataConfiguration?.Source;
         SourceConfiguration configurationAScanSource = singleContextAScanConfiguration?.Source;
         // Returns null only when both configurations are null or neither has a source. The caller
         // then builds the encoder-only chain.
         SourceConfiguration singleContextCDataSource = configurationACScanSource ?? configurationAScanSource;
         return singleContextCDataSource;
      }

      private ConfigurationNode ChainOutOfPatchFilterConfigurationIfRequired(EncoderConfiguration encoderConfiguration,
                                                                             ConfigurationNode sourceConfigurationNode)
      {
         // Non-tick encoders and calibration encoders pass through unchanged. For them the tail
         // node is returned as it was and no filter is added.
         if (!encoderConfiguration.IsTickBased() || encoderConfiguration.IsCalibrationEncoder)
         {
            return sourceConfigurationNode;
         }

         OutOfPatchFilterConfiguration outOfPatchFilterConfiguration = CreateOutOfPatchFilterConfiguration(encoderConfiguration);
         // Chain returns the new node, which becomes the caller's tail. Callers must store the
         // returned value, or the filter is left out of the path the output is attached to.
         return sourceConfigurationNode.Chain(outOfPatchFilterConfiguration);
      }

      private ConfigurationNode CreateTotalFocusingMethodGroupBranchForSingleContextData(SingleContextCScanDataConfiguration singleContextCScanDataConfiguration,
                                                                                         TotalFocusingMethodContextGroup totalFocusingMethodContextGroup,
                                                                                         BoxGateDataConfiguration boxGateConfiguration,
                                                                                         EncoderConfiguration encoderConfiguration,
                                                                                         DataConfiguration.BusinessCycleDataHandler dataHandler)
      {
         // Same flag pattern as the phased array builder. Box gate data counts only when the
         // configuration exists and has at least one entry.
         bool doesNeedCScan = singleContextCScanDataConfiguration != null;
         bool doesNeedEncoders = encoderConfiguration.IsValid();
         bool doesNeedBoxGateData = boxGateConfiguration != null && boxGateConfiguration.Configurations.Any();
         // Chooses between a group filter and an encoder-only filter. The out parameter gives the
         // initial tail for everything chained next.
         ConfigurationNode firstConfigurationNode = AddTypeFilterer(totalFocusingMethodContextGroup, doesNeedCScan, doesNeedBoxGateData, doesNeedEncoders,
                                                                    out ConfigurationNode lastDequeuerNode);

         // Both IDs stay null for a calibration encoder. As a result no C-scan output is created
         // for calibration, and the branch then carries encoder outputs only.
         uint? destinationContextId = null;
         uint? columnTrackingDestinationId = null;
         if (!encoderConfiguration.IsCalibrationEncoder)
         {
            lastDequeuerNode = ChainSampler(lastDequeuerNode);

            // Returns uint.MaxValue when there is no C-scan configuration. That value serves as a
            // "no ID yet" marker for the box gate step.
            uint contextIdAfterTotalFocusingMethodZoneOperation = AddZoneConfiguration(singleContextCScanDataConfiguration, totalFocusingMethodContextGroup,
                                                                                       ref lastDequeuerNode);
            // Passed by ref: when zone production returned uint.MaxValue, this call replaces it
            // with a generated ID, and destinationContextId below takes that replacement. The
            // return value is a separate, newly generated ID for the box gate result, or
            // uint.MaxValue when there is no box gate.
            uint contextIdAfterTotalFocusingMethodBoxGateOperation =
               AddBoxGateConfiguration(totalFocusingMethodContextGroup, boxGateConfiguration, ref contextIdAfterTotalFocusingMethodZoneOperation,
                                       ref lastDequeuerNode);
            destinationContextId = contextIdAfterTotalFocusingMethodZoneOperation;
            // Example: C-scan and box gate both configured. The destination is the converted
            // first-context ID plus 20000, and column tracking gets a fresh soft ID. With neither
            // configured, both are uint.MaxValue, and the output step returns early.
            columnTrackingDestinationId = contextIdAfterTotalFocusingMethodBoxGateOperation;

            if (doesNeedCScan || doesNeedBoxGateData)
            {
               // Keeps only CScanData, plus Encoder when encoders are needed. Zone and box gate
               // production share this one filter.
               lastDequeuerNode = AddDataTypeFilterConfiguration(doesNeedEncoders, lastDequeuerNode);
            }

            PipelineConnectionQueueConfiguration fifoQueueNode = ChainPacedQueue(lastDequeuerNode);
            lastDequeuerNode = CreateDequeuerTree(fifoQueueNode).SourceNode;
         }

         List<EncoderDataOutput.ConstructorParameters> encoderDataOutputConstructorParameters = new List<EncoderDataOutput.ConstructorParameters>();
         if (doesNeedEncoders)
         {
            // As in the phased array path, this call must run before the identifiers are read so
            // that the added encoders get outputs too.
            encoderConfiguration.AddInspectionEncoders();
            IReadOnlyList<EncoderIdentifier> identifiers = encoderConfiguration.EncoderIdentifiers;
            int index = 0;
            // Same indexing as the phased array path: the counter captured by the lambda plus
            // immediate ToList give consecutive indices starting at 0.
            List<EncoderDataOutput.ConstructorParameters> parameters = identifiers.Select(identifier => new EncoderDataOutput.ConstructorParameters
                                                                                                        {
                                                                                                           DataComponentIndex = index++,
                                                                                                           Identifier = identifier,
                                                                                                           DataArea = encoderConfiguration.DataArea,
                                                                                                           AcquisitionRate = OutputRate,
                                                                                                           Encoding = encoderConfiguration.Encoding,
                                                                                                           ObservablePipelineConfiguration =
                                                                                                              totalFocusingMethodContextGroup,
                                                                                                           Calibration = encoderConfiguration.IsCalibrationEncoder
                                                                                                        }).ToList();
            encoderDataOutputConstructorParameters.AddRange(parameters);
            lastDequeuerNode = ChainOutOfPatchFilterConfigurationIfRequired(encoderConfiguration, lastDequeuerNode);
         }

         List<SingleContextCScanOutput.ConstructorParameters> singleContextAcScanConstructorParametersCollection =
            new List<SingleContextCScanOutput.ConstructorParameters>();
         // HasValue is true for every non-calibration build, even when the value is uint.MaxValue.
         // The parameter method itself decides whether an output is needed.
         if (columnTrackingDestinationId.HasValue)
         {
            AddSingleContextCscanConstructorParameters(singleContextCScanDataConfiguration, totalFocusingMethodContextGroup, boxGateConfiguration,
                                                       destinationContextId.Value, columnTrackingDestinationId.Value,
                                                       singleContextAcScanConstructorParametersCollection);
         }

         // The output node is chained even when the C-scan list is empty, so encoder outputs still
         // get attached.
         CreateBusinessCycleOutputNode(dataHandler, singleContextAcScanConstructorParametersCollection, encoderDataOutputConstructorParameters, lastDequeuerNode);

         return firstConfigurationNode;
      }

      private void CreateBusinessCycleOutputNode(DataConfiguration.BusinessCycleDataHandler dataHandler,
                                                 IReadOnlyList<SingleContextCScanOutput.ConstructorParameters> constructorParameters,
                                                 IReadOnlyList<EncoderDataOutput.ConstructorParameters> encoderDataConstructorParametersCollection,
                                                 ConfigurationNode lastDequeuerNode)
      {
         BusinessCycleOutputs businessCycleOutputs = new BusinessCycleOutputs(dataHandler);
         // This overload takes only C-scan and encoder parameters. TFM groups get no A-scan or
         // gate synchronization outputs from this builder.
         businessCycleOutputs.InitializeOutput(constructorParameters, encoderDataConstructorParametersCollection, false);
         ChainBusinessOutput(lastDequeuerNode, businessCycleOutputs);
      }

      private void AddSingleContextCscanConstructorParameters(SingleContextCScanDataConfiguration singleContextCScanDataConfiguration,
                                                              IObservablePipelineConfiguration totalFocusingMethodContextGroup,
                                                              BoxGateDataConfiguration boxGateConfiguration, uint destinationContextId,
                                                              uint columnTrackingDestinationId,
                                                              ICollection<SingleContextCScanOutput.ConstructorParameters> constructorParameters)
      {
         bool doesNeedCscan = singleContextCScanDataConfiguration != null;
         bool doesNeedBoxGateData = boxGateConfiguration != null && boxGateConfiguration.Configurations.Any();
         // Nothing is added when neither C-scan nor box gate data is present. The collection then
         // stays empty and only encoder outputs remain.
         if (!doesNeedCscan && !doesNeedBoxGateData)
         {
            return;
         }

         // The valid range covers the single destination ID. Example: destination 20005 gives the
         // range (20005, 20005).
         Tuple<uint, uint> dataLayerContextIdRange = Tuple.Create(destinationContextId, destinationContextId);
         // The C-scan group data ID wins. The box gate ID is used only when there is no C-scan
         // configuration, and the check above ensures that box gate data exists in that case.
         int groupDataID = doesNeedCscan ? singleContextCScanDataConfiguration.GroupDataID : boxGateConfiguration.GroupDataID;
         // Readings from both sources go into one dictionary, so a single C-scan output serves
         // both zone and box gate data. Either argument may be null here.
         IReadOnlyDictionary<CScanDataIdentifier, DataSelection> configurations =
            FactoryUtilities.MergeReadingsDictionary(singleContextCScanDataConfiguration, boxGateConfiguration);
         SingleContextCScanOutput.ConstructorParameters singleContextAcScanConstructorParameters = new SingleContextCScanOutput.ConstructorParameters
                                                                                                   {
                                                                                                      Configurations = configurations,
                                                                                                      ContextIdConverter = ContextIdConverter,
                                                                                                      RowIdConverter = _rowIdConverter,
                                                                                                      ObservablePipelineConfiguration = totalFocusingMethodContextGroup,
                                                                                                      ContextTracker = null,
                                                                                                      DataLayerValidIdRange = dataLayerContextIdRange,
                                                                                                      GroupDataID = groupDataID
                                                                                                   };

         // A column tracker is set up only for box gate without C-scan. In that case the output
         // tracks context changes and targets the box gate result ID.
         if (doesNeedBoxGateData && !doesNeedCscan)
         {
            singleContextAcScanConstructorParameters.TfmColumnTracker = new ContextTracker(TrackingContextChangedEventRaiser, ContextIdConverter);
            singleContextAcScanConstructorParameters.TfmColumnTrackingDestinationId = columnTrackingDestinationId;
         }

         constructorParameters.Add(singleContextAcScanConstructorParameters);
      }

      private ConfigurationNode AddTypeFilterer(TotalFocusingMethodContextGroup totalFocusingMethodContextGroup, bool keepCScan,
                                                bool needBoxGate, bool keepEncoders, out ConfigurationNode lastConfigurationNode)
      {
         ConfigurationNode firstConfigurationNode;
         // Any C-scan or box gate need selects the group filter. A branch with neither passes only
         // encoder data.
         if (keepCScan || needBoxGate)
         {
            firstConfigurationNode = AddGroupTypeFilterer(totalFocusingMethodContextGroup, keepCScan, needBoxGate, keepEncoders, out lastConfigurationNode);
         }
         else
         {
            firstConfigurationNode = AddEncoderTypeFilterer(out lastConfigurationNode);
         }

         return firstConfigurationNode;
      }

      private ConfigurationNode AddGroupTypeFilterer(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, bool keepCScan, bool needBoxGate,
                                                     bool keepEncoders,
                                                     out ConfigurationNode lastConfigurationNode)
      {
         // The set of data-component context IDs for the group's contexts decides which items the
         // group filter lets through.
         ISwappableIdCollection dataComponentContextIdSet = totalFocusingMethodContextGroup.CreateDataComponentContextIdSet(ContextIdConverter);
         ConfigurationNode firstConfigurationNode;
         // C-scan and box gate share one keep flag, because both are produced from the same
         // filtered data. The A-scan flag is always false for TFM groups.
         ChainGroupFilter(null, dataComponentContextIdSet, keepCScan || needBoxGate, false, keepEncoders, out firstConfigurationNode, out lastConfigurationNode);

         return firstConfigurationNode;
      }

      private static ConfigurationNode AddEncoderTypeFilterer(out ConfigurationNode lastConfigurationNode)
      {
         // Same RF-level encoder-only filter as the phased array fallback. It is head and tail at
         // once because nothing else is chained yet.
         ConfigurationNode firstConfigurationNode = new ConfigurationNode(
            new DataTypeFilterConfiguration(PipelineType.Rf, new[] { DataTypeFilterConfiguration.DataTypes.Encoder }));
         lastConfigurationNode = firstConfigurationNode;
         return firstConfigurationNode;
      }

      private uint AddZoneConfiguration(SingleContextCScanDataConfiguration singleContextCScanDataConfiguration, ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, ref ConfigurationNode lastConfigurationNode)
      {
         if (singleContextCScanDataConfiguration == null)
         {
            // uint.MaxValue marks "no zone production". AddBoxGateConfiguration checks for exactly
            // this value before generating its own ID.
            return uint.MaxValue;
         }

         // First() throws InvalidOperationException when the group has no contexts. Example: first
         // context converting to 5 gives destination 20005.
         uint destinationContextId = ContextIdConverter.ToDataComponent(
                                        totalFocusingMethodContextGroup,
                                        totalFocusingMethodContextGroup.Contexts.First().ID) +
                                     TotalFocusingMethodMaximumAmplitudeIdOffset;
         ConfigurationTreeNodeChainer treeNodeChainer = new ConfigurationTreeNodeChainer(lastConfigurationNode);
         treeNodeChainer.ChainCScanDataProductionForTotalFocusingMethodGroup(singleContextCScanDataConfiguration,
                                                                             destinationContextId, TotalFocusingMethodMaximumAmplitudeIdOffset,
                                                                             totalFocusingMethodContextGroup.ComputationZone);
         // The tail moves to the last node the chainer built. The caller sees this through the ref
         // parameter.
         lastConfigurationNode = treeNodeChainer.Build().Item2;

         return destinationContextId;
      }

      private uint AddBoxGateConfiguration(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, BoxGateDataConfiguration boxGateConfiguration, ref uint destinationContextId, ref ConfigurationNode lastConfigurationNode)
      {
         // Missing or empty box gate configuration returns uint.MaxValue and leaves both ref
         // arguments unchanged.
         if (boxGateConfiguration == null || !boxGateConfiguration.Configurations.Any())
         {
            return uint.MaxValue;
         }

         // Without zone production there is no input ID yet, so one is generated. The caller reads
         // it back through the ref parameter.
         if (destinationContextId == uint.MaxValue)
         {
            destinationContextId = SoftIdGenerator.GetNext();
         }

         // A second generated ID labels the box gate output, separate from its input destination
         // ID.
         uint contextIdAfterBoxGateOperation = SoftIdGenerator.GetNext();
         ConfigurationTreeNodeChainer treeNodeChainer = new ConfigurationTreeNodeChainer(lastConfigurationNode);
         treeNodeChainer.ChainBoxGateDataProductionForTotalFocusingMethodGroup(boxGateConfiguration,
                                                                               destinationContextId,
                                                                               contextIdAfterBoxGateOperation,
                                                                               totalFocusingMethodContextGroup.ComputationZone,
                                                                               20004u);
         // The tail moves past the box gate production nodes. Later filtering and queuing follow
         // them.
         lastConfigurationNode = treeNodeChainer.Build().Item2;

         return contextIdAfterBoxGateOperation;
      }

      private static ConfigurationNode AddDataTypeFilterConfiguration(bool keepEncoders, ConfigurationNode lastConfigurationNode)
      {
         // CScanData is always kept. This method is only called when C-scan or box gate data is
         // present.
         List<DataTypeFilterConfiguration.DataTypes> typesToKeepComputed = new List<DataTypeFilterConfiguration.DataTypes>
                                                                           {
                                                                              DataTypeFilterConfiguration.DataTypes.CScanData
                                                                           };
         if (keepEncoders)
         {
            typesToKeepComputed.Add(DataTypeFilterConfiguration.DataTypes.Encoder);
         }

         DataTypeFilterConfiguration dataTypeFilterConfigurationCollection =
            new DataTypeFilterConfiguration(PipelineType.Business, typesToKeepComputed.ToArray());
         // Chains the filter onto the tail and returns the new node. The caller must use the
         // returned node to keep the chain connected.
         lastConfigurationNode = lastConfigurationNode.Chain(dataTypeFilterConfigurationCollection);
         return lastConfigurationNode;
      }

      private OutOfPatchFilterConfiguration CreateOutOfPatchFilterConfiguration(EncoderConfiguration encoderConfiguration)
      {
         // Read at filter creation time. Item1 and Item2 become the minimum and maximum limits of
         // the filter.
         Tuple<Position, Position> positions = _dataAreaPositionsLimitsAccessor.Invoke();
         Position minDataAreaPosition = positions.Item1;
         Position maxDataAreaPosition = positions.Item2;

         List<EncoderDefinition> encoderDefinitions = new List<EncoderDefinition>();
         foreach (var encoderIndex in encoderConfiguration.Encoding.AxisToEncoderMapping.Values)
         {
            var identifier = encoderIndex.Value;
            // The time encoder is skipped, so only positional encoders go into the filter's
            // definitions.
            if (identifier == EncoderIdentifier.TimeEncoderIdentifier)
            {
               continue;
            }

            // Step count, polarity and tolerance are looked up by identifier. An identifier in the
            // axis mapping that is missing from Encoders would fail on the indexer.
            encoderDefinitions.Add(
               new EncoderDefinition
               {
                  EncoderId = identifier.ToUint(),
                  StepCount = encoderConfiguration.Encoding.GetEncoderStepCount(identifier),
                  PolarityReversed = encoderConfiguration.Encoding.Encoders[identifier].Polarity.Value == global::Minoza.Model.Inspection.Encoder.Polarity.Inverse,
                  Tolerance = encoderConfiguration.Encoding.Encoders[identifier].Tolerance.Value
               });
         }

         // Taken from the first context group only. See GetIndexQuantity.
         int indexQuantity = GetIndexQuantity();

         return new OutOfPatchFilterConfiguration(minDataAreaPosition, maxDataAreaPosition, encoderDefinitions, false, indexQuantity)
         {
            ActivateOverlapSupport = AcquisitionPipelineFactory.ActivateOverlapSupport(ContextGroups, encoderConfiguration.Encoding.InspectionType.Value == InspectionType.Raster)
         };
      }

      private int GetIndexQuantity()
      {
         // An empty group list gives 0 rather than failing on index 0.
         if (ContextGroups.Count == 0)
         {
            return 0;
         }

         // Only a phased array/conventional first group contributes its context count. Example: a
         // first group with 16 contexts gives 16, and a TFM first group gives 0.
         if (ContextGroups[0] is IPhasedArrayConventionalContextGroup phasedArrayContextGroup)
         {
            return phasedArrayContextGroup.Contexts.Count;
         }

         return 0;
      }
   }
}
