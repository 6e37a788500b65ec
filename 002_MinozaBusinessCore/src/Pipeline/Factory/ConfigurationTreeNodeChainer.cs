/*
 * Builds a linear chain of pipeline configuration nodes, one processing stage at a time, and
 * returns its head and tail through Build. Each public Chain method checks Invariant, validates
 * its input, wraps a data-component configuration in a node and appends it through ChainOrSet,
 * which keeps the head and tail references. Some stages subscribe to events on the source
 * configuration so that live changes reach the running configuration: zone moves, column index,
 * soft gain and context source. Every subscription is paired with a DelegatedDisposer in one
 * composite, so disposing the chainer detaches them all. Once an enqueuer is chained or Build has
 * run, Invariant blocks any further chaining.
 */
using System;
using Minoza.BusinessCore.FullMatrixCapture;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Id;
using BaseUtil.Net.Interval;
using Minoza.BusinessCore.Converters;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Utils;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.ProcessConfiguration.FindMinimumThicknessInZone;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;
using Minoza.RAWCycleDataFile;
using DataType = Minoza.Model.Data.DataType;

namespace Minoza.BusinessCore.Pipeline.Factory
{
    /// <summary>
    /// Holds one branch under construction. A branch made with StartBranch is a separate chainer
    /// with its own disposables, head and tail, starting from the current tail of this one.
    /// </summary>
    internal sealed class ConfigurationTreeNodeChainer : IDisposable
    {
        /// <summary>
        /// Reading id treated separately in the box-gate path: it is skipped when choosing
        /// max-amplitude destinations and, when present as a key, adds a hardness-depth stage that
        /// writes to this id.
        /// </summary>
        private const uint FlawHardnessId = 101;

        /// <summary>
        /// Collects one unsubscriber per event handler this chainer attaches; Dispose releases them
        /// together.
        /// </summary>
        private readonly DisposableComposite _disposables;

        /// <summary>
        /// Turns cursor or gate zone positions into ZoneParams for a TFM computation zone; used
        /// both at chain time and inside the zone-changed handlers.
        /// </summary>
        private readonly DataCursorsZoneHelper _dataZoneHelper;
        /// <summary>
        /// Head and tail of the chain. Both are null until the first ChainOrSet call, or both equal
        /// the starting node for a branch; Build refuses to run while either is null.
        /// </summary>
        private ConfigurationNode _firstNode;
        private ConfigurationNode _lastConfigurationNode;
        /// <summary>
        /// Set by either ChainEnqueuer overload; from then on Invariant throws, so the queue output
        /// node stays the last node in the branch.
        /// </summary>
        private bool _enqueuerChained;
        private readonly DataComponentEncoderDefinitionsCreator _dataComponentEncoderDef;
        /// <summary>
        /// Becomes true only inside a successful Build; Invariant and Build both check it, so a
        /// chainer can be built once.
        /// </summary>
        public bool Finalized { get; private set; }

        /// <summary>
        /// Exposes the same composite that Dispose releases, so a caller can keep it to detach this
        /// chainer's event handlers later.
        /// </summary>
        public IDisposable LastCreatedDisposable { get { return _disposables; } }

        /// <summary>
        /// Starts an empty chain; the first chained configuration becomes both head and tail.
        /// </summary>
        public ConfigurationTreeNodeChainer()
        {
            _dataComponentEncoderDef = new DataComponentEncoderDefinitionsCreator();
            _firstNode = null;
            _lastConfigurationNode = null;
            _disposables = new DisposableComposite();
            _dataZoneHelper = new DataCursorsZoneHelper();
        }

        /// <summary>
        /// Starts the chain at an existing node, so the first configuration chained here is
        /// appended after startingNode and Build returns startingNode as the head.
        /// </summary>
        public ConfigurationTreeNodeChainer(ConfigurationNode startingNode)
        {
            _dataComponentEncoderDef = new DataComponentEncoderDefinitionsCreator();
            // A null starting node is rejected here rather than later in ChainOrSet.
            startingNode.ThrowIfNull();

            _firstNode = startingNode;
            _lastConfigurationNode = startingNode;
            _disposables = new DisposableComposite();
            _dataZoneHelper = new DataCursorsZoneHelper();
        }

        /// <summary>
        /// Unsubscribes every handler added by the Chain methods; the nodes already built are left
        /// as they are.
        /// </summary>
        public void Dispose()
        {
            _disposables.Dispose();
        }

        /// <summary>
        /// <para>Creates a second branch.</para>
        /// <para>!!! This new branch must be built (ie. Build() call made on it) prior to building to original one!!!</para>
        /// <para>This allows to add some dormant loggers or other need sparse connector.</para>
        /// </summary>
        /// <returns>The newly created branch</returns>
        public ConfigurationTreeNodeChainer StartBranch()
        {
            Invariant();

            if (_lastConfigurationNode == null)
            {
                throw new InvalidOperationException("Must at least add first configuration to start a branch.");
            }

            // The branch starts at this chainer's current tail, so both chainers continue from the
            // same node.
            return new ConfigurationTreeNodeChainer(_lastConfigurationNode);
        }

        /// <summary>
        /// Splits the selections into two stages. Span selections feed a CScanSpanConfiguration and
        /// all others feed a CScanDataSelectorConfiguration, each entry keyed by its
        /// CScanDataIdentifier.
        /// </summary>
        public void ChainCScanDataProduction(SingleContextCScanDataConfiguration singleContextCScanDataConfiguration)
        {
            Invariant();

            // An empty dictionary is rejected, so at least one of the two stages below receives an
            // input.
            if (singleContextCScanDataConfiguration.Configurations.Count <= 0)
            {
                throw new ArgumentException("Empty configuration should not be chained.");
            }

            var cScanDataSelectorConfiguration = new CScanDataSelectorConfiguration();
            var cScanSpanConfiguration = new CScanSpanConfiguration();

            foreach (var kvp in singleContextCScanDataConfiguration.Configurations)
            {
                CScanDataIdentifier cScanDataIdentifier = kvp.Key;
                DataSelection configuration = kvp.Value;

                // A span needs both a source gate and its event type; the check runs before the
                // .Value reads below, which would fail on null.
                if (configuration.IsCScanSpan)
                {
                    ValidateConfigurationCScanSpan(configuration);
                    CScanSpanConfiguration.Input input = ToCScanSpanConfigurationInput(cScanDataIdentifier, configuration.SourceGateId.Value,
                        configuration.SourceGateEventType.Value, configuration.GateId, configuration.GateEventType);
                    cScanSpanConfiguration.Inputs.Add(input);
                    continue;
                }

                // Non-span selections are amplitude when IsAmplitude is set and position
                // otherwise; position additionally requires a Crossing or Peak event type in
                // ToCScanDataSelectorConfigurationInput.
                CScanDataSelectorConfiguration.Input input2 = ToCScanDataSelectorConfigurationInput(cScanDataIdentifier,
                    configuration.IsAmplitude ? DataType.Amplitude : DataType.Position,
                    configuration.GateId,
                    configuration.GateEventType);

                cScanDataSelectorConfiguration.Inputs.Add(input2);
            }

            // Each stage is chained only if it received inputs, and the selector comes before the
            // span stage. For example, with two amplitude selections and no span, only the
            // selector node is appended.
            ChainValidCScanDataSelectorConfiguration(cScanDataSelectorConfiguration);
            ChainValidCScanSpanConfiguration(cScanSpanConfiguration);
        }

        /// <summary>
        /// Throws ArgumentNullException when either the source gate id or its event type is
        /// missing.
        /// </summary>
        private static void ValidateConfigurationCScanSpan(DataSelection configuration)
        {
            if (configuration.SourceGateId == null)
            {
                throw new ArgumentNullException(nameof(configuration.SourceGateId), "With span configuration, source gate id must not be null");
            }

            if (configuration.SourceGateEventType == null)
            {
                throw new ArgumentNullException(nameof(configuration.SourceGateEventType), "With span configuration, source gate event type must not be null");
            }
        }

        /// <summary>
        /// Appends one max-amplitude stage for a TFM group. Its output ids come from the selections
        /// where they match, otherwise from defaults, and it stays subscribed to cursor zone
        /// changes afterwards.
        /// </summary>
        public void ChainCScanDataProductionForTotalFocusingMethodGroup(SingleContextCScanDataConfiguration singleContextCScanDataConfiguration,
            uint destinationContextId, uint userIdOffset, ITotalFocusingMethodComputationZone computationZone)
        {
            Invariant();

            if (singleContextCScanDataConfiguration.Configurations.Count <= 0)
            {
                throw new ArgumentException("Empty configuration should not be chained.");
            }

            //Currently this idgenerator is only used for those specific data for TFM.
            var idGenerator = new IdGenerator<uint>(userIdOffset, uint.MaxValue, IdGenerator<uint>.UintIncrementHandler);

            // Four default destination ids, drawn in order from a generator seeded with
            // userIdOffset; any one of them is replaced below when a selection of that kind is
            // present.
            uint positiveAmplitudeDestinationId = idGenerator.GetNext();
            uint tofDestinationId = idGenerator.GetNext();
            uint columnOrientedDestinationId = idGenerator.GetNext();
            uint amplitudeInZoneDestinationId = idGenerator.GetNext();

            // Each selection overrides one default: amplitude in a zone, plain amplitude,
            // VolumeDepth position (time of flight) or VolumeIndex position. When two selections
            // map to the same slot, the later one in enumeration order wins.
            foreach (KeyValuePair<CScanDataIdentifier, DataSelection> kvp in singleContextCScanDataConfiguration.Configurations)
            {
                CScanDataIdentifier cScanDataIdentifier = kvp.Key;
                DataSelection dataSelection = kvp.Value;

                if (dataSelection.IsAmplitude)
                {
                    if (dataSelection.IsZone)
                    {
                        amplitudeInZoneDestinationId = cScanDataIdentifier.ToUint();
                        continue;
                    }

                    positiveAmplitudeDestinationId = cScanDataIdentifier.ToUint();
                    continue;
                }

                if (dataSelection.CorrectionType == UltrasoundPositionCorrectionType.VolumeDepth)
                {
                    tofDestinationId = cScanDataIdentifier.ToUint();
                    continue;
                }

                if (dataSelection.CorrectionType == UltrasoundPositionCorrectionType.VolumeIndex)
                {
                    columnOrientedDestinationId = cScanDataIdentifier.ToUint();
                    continue;
                }

                // Any position selection with another correction type stops the whole chaining
                // with NotSupportedException, before anything is appended.
                throw new NotSupportedException("No process exists for this type of reading in TFM.");
            }

            var cursorsZone = singleContextCScanDataConfiguration.CursorsZonePositions;
            // Without cursor zone positions the stage starts with default ZoneParams; a later
            // CursorsZoneChanged event still fills them in through the handler below.
            var zoneParams = cursorsZone != null
                ? _dataZoneHelper.CalculateCursorsZoneParams(computationZone, cursorsZone)
                : default(ZoneParams);

            var maxAmplitudeConfiguration = new FindMaximumAmplitudeInAllAScansConfiguration(
                destinationContextId,
                positiveAmplitudeDestinationId, tofDestinationId, columnOrientedDestinationId, amplitudeInZoneDestinationId,
                zoneParams);

            ChainOrSet(maxAmplitudeConfiguration);

            // Recomputes the zone for the same computation zone and writes it to the configuration
            // object already in the chain.
            CursorsZoneChangedHandler zoneChangedHandler = (x) =>
            {
                var cursorsZonePositions = _dataZoneHelper.CalculateCursorsZoneParams(computationZone, x);
                maxAmplitudeConfiguration.ZoneParamsValue = cursorsZonePositions;
            };

            singleContextCScanDataConfiguration.CursorsZoneChanged += zoneChangedHandler;
            // The unsubscribe is registered with the disposables so Dispose detaches this handler
            // from the source configuration.
            _disposables.Add(new DelegatedDisposer(() => singleContextCScanDataConfiguration.CursorsZoneChanged -= zoneChangedHandler));
        }

        /// <summary>
        /// Chains the search of the minimum thickness in the scan-index zone. The gates come from the
        /// first minimum-thickness selection: a span reads from its source gate to its gate, any
        /// other selection reads its gate alone. Zone moves update the running configuration.
        /// </summary>
        public void ChainCScanDataProductionForMinimumThicknessReadings(SingleContextCScanDataConfiguration singleContextCScanDataConfiguration,
            MinimumThicknessOutputIndices minimumThicknessOutputIndices, IDataArea dataArea)
        {
            Invariant();

            // Only the first selection flagged IsMinimumThickness is used; with none flagged,
            // Enumerable.First throws InvalidOperationException.
            DataSelection selection = singleContextCScanDataConfiguration.Configurations.Values.First(dataSelection => dataSelection.IsMinimumThickness);
            GateParameters firstGate;
            GateParameters secondGate = null;
            // A span reads between its source gate (first) and its gate (second); otherwise
            // secondGate stays null and only the selection's own gate is used.
            if (selection.IsCScanSpan)
            {
                ValidateConfigurationCScanSpan(selection);
                firstGate = new GateParameters(selection.SourceGateId.Value, EnumsConverter.GateEventTypeConverter.ConvertBack(selection.SourceGateEventType.Value));
                secondGate = new GateParameters(selection.GateId, EnumsConverter.GateEventTypeConverter.ConvertBack(selection.GateEventType));
            }
            else
            {
                firstGate = new GateParameters(selection.GateId, EnumsConverter.GateEventTypeConverter.ConvertBack(selection.GateEventType));
            }

            ScanIndexZoneParameters zonePositions = singleContextCScanDataConfiguration.ScanIndexZonePositions;
            // Without scan-index zone positions the stage starts with a new ScanIndexZone; later
            // zone changes replace it through the handler below.
            var minimumThicknessConfiguration = new FindMinimumThicknessInZoneConfiguration(minimumThicknessOutputIndices, firstGate, secondGate,
                zonePositions != null ? ScanIndexZoneHelper.Calculate(dataArea, zonePositions) : new ScanIndexZone());

            ChainOrSet(minimumThicknessConfiguration);

            // Each ScanIndexZoneChanged recomputes the zone against the same dataArea and assigns
            // it to the configuration object already chained.
            ScanIndexZoneChangedHandler zoneChangedHandler = x => minimumThicknessConfiguration.CurrentCScanZone = ScanIndexZoneHelper.Calculate(dataArea, x);
            singleContextCScanDataConfiguration.ScanIndexZoneChanged += zoneChangedHandler;
            _disposables.Add(new DelegatedDisposer(() => singleContextCScanDataConfiguration.ScanIndexZoneChanged -= zoneChangedHandler));
        }

        /// <summary>
        /// Appends a box-gate max-amplitude stage for a TFM group, wires its zone, column index and
        /// soft-gain updates, and adds a hardness-depth stage after it when the flaw hardness
        /// reading is configured.
        /// </summary>
        public void ChainBoxGateDataProductionForTotalFocusingMethodGroup(BoxGateDataConfiguration boxGateDataConfiguration,
            uint destinationContextId, uint columnTrackingDestinationId, ITotalFocusingMethodComputationZone computationZone, uint userIdOffset)
        {
            Invariant();
            if (boxGateDataConfiguration.Configurations.Count <= 0)
            {
                throw new ArgumentException("Empty configuration should not be chained.");
            }
            //Currently this idgenerator is only used for those specific data for TFM.
            var idGenerator = new IdGenerator<uint>(userIdOffset, uint.MaxValue, IdGenerator<uint>.UintIncrementHandler);
            // Two default destination ids from a generator seeded with userIdOffset, replaced
            // below by the ids of matching selections.
            uint maximumAmplitudeDestinationId = idGenerator.GetNext();
            uint maximumAmplitudeTofDestinationId = idGenerator.GetNext();
            foreach (KeyValuePair<CScanDataIdentifier, DataSelection> kvp in boxGateDataConfiguration.Configurations)
            {
                uint destinationId = kvp.Key.ToUint();

                // The flaw hardness entry is kept out of the max-amplitude outputs; it is handled
                // by the optional stage further down.
                if (destinationId == FlawHardnessId)
                {
                    continue;
                }

                if (kvp.Value.IsAmplitude)
                {
                    maximumAmplitudeDestinationId = destinationId;
                    continue;
                }
                // Any non-amplitude selection is taken as the time-of-flight destination; with
                // several, the last one enumerated wins.
                maximumAmplitudeTofDestinationId = destinationId;
            }

            var gateZone = boxGateDataConfiguration.GateZonePositions;
            // Default ZoneParams are used when no gate zone is set; GateZoneChanged later updates
            // both stages.
            var zoneParams = gateZone != null
                ? _dataZoneHelper.CalculateCursorsZoneParams(computationZone, gateZone)
                : default(ZoneParams);

            // CurrentColumnIndex and SoftGainFactor are passed at creation, and the handlers added
            // below keep them up to date afterwards.
            var maxAmplitudeConfiguration = new FindMaximumAmplitudeInBoxGateConfiguration(destinationContextId,
                maximumAmplitudeDestinationId, columnTrackingDestinationId, maximumAmplitudeTofDestinationId,
                zoneParams, boxGateDataConfiguration.CurrentColumnIndex, boxGateDataConfiguration.SoftGainFactor);

            ChainOrSet(maxAmplitudeConfiguration);

            // Handlers are attached after the node is chained, and each one writes straight into
            // maxAmplitudeConfiguration.
            AddZoneChangedHandler(maxAmplitudeConfiguration, boxGateDataConfiguration, computationZone);
            AddColumnIndexHandler(maxAmplitudeConfiguration, boxGateDataConfiguration);
            AddSoftGainHandler(maxAmplitudeConfiguration, boxGateDataConfiguration);

            // Looks up a key built from the same id, 101, that the loop above skipped; the value
            // itself is discarded.
            var isFlawHardnessConfigurationFound = boxGateDataConfiguration.Configurations.TryGetValue(
                new CScanDataIdentifier((ReadingType)FlawHardnessId), out var _);

            // If no flaw hardness configuration was found, do not add a FindHardnessDepthInBoxGateConfiguration in
            // the pipeline i.e. the attenuation correction will not be applied to the max amplitude result.
            // This is required because this configuration will solely be part of the P31 pipeline when the attenuation
            // is activated. Omitting this case would mean that a pipeline without attenuation correction would stall
            // at the FindHardnessDepthInBoxGateConfiguration stage (and thus would produce no results).
            if (isFlawHardnessConfigurationFound)
            {
                // This stage is appended after the max-amplitude stage and writes to
                // FlawHardnessId, using the same initial zone parameters.
                var hardnessDepthConfiguration = new FindHardnessDepthInBoxGateConfiguration(destinationContextId,
                    FlawHardnessId, zoneParams);

                ChainOrSet(hardnessDepthConfiguration);

                // A separate GateZoneChanged subscription for the hardness stage, so both stages
                // get the recomputed zone from the same event.
                void GateZoneChangedEventHandler(IndexDepthZoneParameters zoneParameters)
                {
                    var newZoneParams = _dataZoneHelper.CalculateCursorsZoneParams(computationZone, zoneParameters);
                    hardnessDepthConfiguration.ZoneParamsValue = newZoneParams;
                }

                boxGateDataConfiguration.GateZoneChanged += GateZoneChangedEventHandler;
                _disposables.Add(new DelegatedDisposer(() => boxGateDataConfiguration.GateZoneChanged -= GateZoneChangedEventHandler));
            }
        }

        /// <summary>
        /// Subscribes a handler that recomputes ZoneParams on each gate zone change and assigns
        /// them to the given configuration; the unsubscribe is recorded in _disposables.
        /// </summary>
        private void AddZoneChangedHandler(FindMaximumAmplitudeConfiguration dataComponentConfiguration,
            BoxGateDataConfiguration boxGateDataConfiguration, ITotalFocusingMethodComputationZone computationZone)
        {
            void GateZoneChangedEventHandler(IndexDepthZoneParameters zoneParameters)
            {
                dataComponentConfiguration.ZoneParamsValue = _dataZoneHelper.CalculateCursorsZoneParams(computationZone, zoneParameters);
            }
            boxGateDataConfiguration.GateZoneChanged += GateZoneChangedEventHandler;
            _disposables.Add(new DelegatedDisposer(() => boxGateDataConfiguration.GateZoneChanged -= GateZoneChangedEventHandler));
        }

        private void AddColumnIndexHandler(
            FindMaximumAmplitudeInBoxGateConfiguration dataComponentConfiguration,
            BoxGateDataConfiguration boxGateDataConfiguration)
        {
            // With no current column index the stage has no column tracking, so ColumnIndexChanged
            // is not subscribed at all.
            if (boxGateDataConfiguration.CurrentColumnIndex == null)
            {
                return;
            }

            boxGateDataConfiguration.ColumnIndexChanged += ColumnIndexChangedEventHandler;
            _disposables.Add(new DelegatedDisposer(() => boxGateDataConfiguration.ColumnIndexChanged -= ColumnIndexChangedEventHandler));
            // The return ends the body; the local function below is only the handler referenced
            // above.
            return;

            // Local function
            void ColumnIndexChangedEventHandler(uint index) => dataComponentConfiguration.ColumnIndexValue = index;
        }

        /// <summary>
        /// Always subscribes to SoftGainChanged and copies each new factor into the chained
        /// configuration, with the unsubscribe recorded in _disposables.
        /// </summary>
        private void AddSoftGainHandler(
            FindMaximumAmplitudeInBoxGateConfiguration dataComponentConfiguration,
            BoxGateDataConfiguration boxGateDataConfiguration)
        {
            boxGateDataConfiguration.SoftGainChanged += SoftGainChangedEventHandler;
            _disposables.Add(new DelegatedDisposer(() => boxGateDataConfiguration.SoftGainChanged -= SoftGainChangedEventHandler));
            return;

            // Local function
            void SoftGainChangedEventHandler(double softGainFactor) => dataComponentConfiguration.SoftGainFactor = softGainFactor;
        }

        /// <summary>
        /// Chains a single C-scan output for a multi-context configuration and returns its new
        /// destination id with the data type it produces.
        /// </summary>
        public Tuple<uint, DataType> ChainCScanDataProduction(MultiContextCScanDataConfiguration multiContextCScanDataConfiguration,
            IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IIdGenerator<uint> idGenerator)
        {
            Invariant();

            // The configuration must name exactly one source group, and it must be the group
            // passed in; zero, several or a mismatch throw before anything is chained.
            if (multiContextCScanDataConfiguration.SourceContextGroupsIds.Count <= 0)
            {
                throw new ArgumentException("Empty configuration should not be chained.");
            }

            if (multiContextCScanDataConfiguration.SourceContextGroupsIds.Count > 1)
            {
                throw new NotSupportedException("Multi-group configuration is not supported.");
            }

            if (!multiContextCScanDataConfiguration.SourceContextGroupsIds.Contains(phasedArrayConventionalContextGroup.ID))
            {
                throw new ArgumentException("Configuration group ID does not match group id.");
            }

            var cScanDataSelectorConfiguration = new CScanDataSelectorConfiguration();
            var cScanSpanConfiguration = new CScanSpanConfiguration();

            // One destination id is drawn from the caller's generator and used as the single input
            // key; only GateSources[0] is read.
            var key = new CScanDataIdentifier(idGenerator.GetNext());
            DataType dataType;

            // A span always yields Position data, and ValidateGateSource guards the three nullable
            // fields that are read with .Value just below.
            if (multiContextCScanDataConfiguration.IsCScanSpan)
            {
                dataType = DataType.Position;
                ValidateGateSource(multiContextCScanDataConfiguration.GateSources[0]);
                CScanSpanConfiguration.Input input = ToCScanSpanConfigurationInput(key, multiContextCScanDataConfiguration.GateSources[0].SourceGateId.Value,
                    multiContextCScanDataConfiguration.GateSources[0].SourceGateEventType.Value, multiContextCScanDataConfiguration.GateSources[0].GateId, 
                    multiContextCScanDataConfiguration.GateSources[0].GateEventType.Value);
                cScanSpanConfiguration.Inputs.Add(input);
            }
            else
            {
                // Outside a span, the gate source decides between amplitude and position, and that
                // same type is returned to the caller.
                dataType = multiContextCScanDataConfiguration.GateSources[0].GateDataType;
                CScanDataSelectorConfiguration.Input input = ToCScanDataSelectorConfigurationInput(key,
                multiContextCScanDataConfiguration.GateSources[0].GateDataType,
                multiContextCScanDataConfiguration.GateSources[0].GateId,
                multiContextCScanDataConfiguration.GateSources[0].GateEventType);
                cScanDataSelectorConfiguration.Inputs.Add(input);
            }

            // Only the stage that received the single input is appended, since empty stages are
            // skipped.
            ChainValidCScanDataSelectorConfiguration(cScanDataSelectorConfiguration);
            ChainValidCScanSpanConfiguration(cScanSpanConfiguration);

            // Returns the id drawn above and the data type, for example (id, Position) for a span.
            return Tuple.Create(key.ToUint(), dataType);
        }

        /// <summary>
        /// Checks the nullable gate fields that a span reads: source gate id, source event type and
        /// gate event type.
        /// </summary>
        private static void ValidateGateSource(IGateSourceConfiguration gateSource)
        {
            if (gateSource.SourceGateId == null)
            {
                throw new ArgumentNullException(nameof(gateSource.SourceGateId), "With gate configuration, source gate id must not be null");
            }

            if (gateSource.SourceGateEventType == null)
            {
                throw new ArgumentNullException(nameof(gateSource.SourceGateEventType),
                    "With gate configuration, source gate event type must not be null");
            }

            if (gateSource.GateEventType == null)
            {
                throw new ArgumentNullException(nameof(gateSource.GateEventType), "With gate configuration, gate event type must not be null");
            }
        }

        //BEGIN: Type Filter
        public void ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency freq,
            DataTypesToKeep dataTypesToKeep)
        {
            Invariant();

            // A filter with no kept type would pass nothing, so at least one flag must be set.
            if (dataTypesToKeep.AllOff)
            {
                throw new ArgumentException("At least one data type must be true to produce data.");
            }

            // The dequeue frequency is mapped to a pipeline type, and the kept types are
            // materialized into an array for the filter configuration.
            PipelineType pipelineType = FilterNodeCreator.ToPipelineType(freq);
            IEnumerable<DataTypeFilterConfiguration.DataTypes> enumerable =
                dataTypesToKeep.ToDataComponentFilterDataTypes();
            var filterConfiguration = new DataTypeFilterConfiguration(pipelineType, enumerable.ToArray());

            ChainOrSet(filterConfiguration);
        }

        /// <summary>
        /// Flags for the data types the type filter lets through; the default value has all flags
        /// off.
        /// </summary>
        public struct DataTypesToKeep
        {
            public bool AScan;
            public bool CScanPoint;
            public bool CScanData;
            public bool Encoders;
            public bool DigitalInput;

            /// <summary>
            /// Evaluates the flags through ToDataComponentFilterDataTypes, so it is true only when
            /// all five flags are false.
            /// </summary>
            public bool AllOff
            {
                get { return !ToDataComponentFilterDataTypes().Any(); }
            }

            /// <summary>
            /// Yields one filter value per set flag, in a fixed order. For example, AScan and
            /// Encoders set yield AScan then Encoder.
            /// </summary>
            public IEnumerable<DataTypeFilterConfiguration.DataTypes> ToDataComponentFilterDataTypes()
            {
                if (AScan)
                {
                    yield return DataTypeFilterConfiguration.DataTypes.AScan;
                }

                if (CScanPoint)
                {
                    yield return DataTypeFilterConfiguration.DataTypes.CScanPoint;
                }

                if (CScanData)
                {
                    yield return DataTypeFilterConfiguration.DataTypes.CScanData;
                }

                if (Encoders)
                {
                    yield return DataTypeFilterConfiguration.DataTypes.Encoder;
                }

                if (DigitalInput)
                {
                    yield return DataTypeFilterConfiguration.DataTypes.DigitalInput;
                }
            }
        }

        //END: Type Filter

        public void ChainIdFilter(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter)
        {
            Invariant();

            phasedArrayConventionalContextGroup.ThrowIfNull(nameof(phasedArrayConventionalContextGroup));

            // The id set comes from the group through the converter; an empty set is rejected
            // because the filter would then let nothing through.
            ISwappableIdCollection idSet = phasedArrayConventionalContextGroup.CreateDataComponentContextIdSet(contextIdConverter);

            if (idSet.Count == 0)
            {
                throw new ArgumentException("At least one id must be present to produce data.");
            }

            var filterConfiguration = IdFilterConfiguration.CreateUserDefinedFilter(idSet);
            ChainOrSet(filterConfiguration);
        }
        /// <summary>
        /// Same as the overload above, but for a TFM group whose ids are column ids converted by
        /// columnIdConverter.
        /// </summary>
        public void ChainIdFilter(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, IContextIdConverter columnIdConverter)
        {
            Invariant();

            totalFocusingMethodContextGroup.ThrowIfNull(nameof(totalFocusingMethodContextGroup));

            ISwappableIdCollection idSet = totalFocusingMethodContextGroup.CreateDataComponentContextIdSet(columnIdConverter);

            if (idSet.Count == 0)
            {
                throw new ArgumentException("At least one id must be present to produce data.");
            }

            var filterConfiguration = IdFilterConfiguration.CreateUserDefinedFilter(idSet);
            ChainOrSet(filterConfiguration);
        }

        /// <summary>
        /// Filters on one context chosen by the source configuration and follows later changes of
        /// that choice by swapping the id in place.
        /// </summary>
        public void ChainIdFilter(ISourceContextConfiguration sourceContextConfiguration, IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter)
        {
            Invariant();

            sourceContextConfiguration.ThrowIfNull(nameof(sourceContextConfiguration));
            phasedArrayConventionalContextGroup.ThrowIfNull(nameof(phasedArrayConventionalContextGroup));

            var collectionFactory = new IdCollectionFactory();
            // The set starts with exactly one id: the source's ContextId converted for the given
            // group.
            collectionFactory.Add(contextIdConverter.ToDataComponent(phasedArrayConventionalContextGroup, (uint)sourceContextConfiguration.ContextId));

            ISwappableIdCollection idSet = collectionFactory.CreateSwappableIdCollection();

            // On SourceChanged, the first entry, which is the only one, is swapped for the
            // recomputed id, so the filter already in the chain follows the new context without a
            // rebuild.
            EventHandler onChangeAction = (sender, args) => idSet.Swap(idSet.First, contextIdConverter.ToDataComponent(phasedArrayConventionalContextGroup, (uint)sourceContextConfiguration.ContextId));
            sourceContextConfiguration.SourceChanged += onChangeAction;
            var disposable = new DelegatedDisposer(() => sourceContextConfiguration.SourceChanged -= onChangeAction);

            _disposables.Add(disposable);

            var filterConfiguration = IdFilterConfiguration.CreateUserDefinedFilter(idSet);
            ChainOrSet(filterConfiguration);
        }

        /// <summary>
        /// Appends a software C-scan stage over the TFM group's column range and returns the
        /// destination id drawn for it.
        /// </summary>
        public uint ChainSoftCScan(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup,
            IContextIdConverter columnIdConverter,
            IRowIdConverter rowIdConverter,
            IIdGenerator<uint> idGenerator,
            bool useComputationZoneDepth)
        {
            Invariant();

            totalFocusingMethodContextGroup.ThrowIfNull(nameof(totalFocusingMethodContextGroup));
            idGenerator.ThrowIfNull(nameof(idGenerator));

            ISwappableIdCollection idSet = totalFocusingMethodContextGroup.CreateDataComponentContextIdSet(columnIdConverter);

            if (idSet.Count == 0)
            {
                throw new ArgumentException("At leas one id must be present to produce data.");
            }

            var cScanDataId = idGenerator.GetNext();
            // The column range comes from a snapshot, taking its first and last ids; for ids 5, 6
            // and 7 both the range and its limits are [5, 7].
            var idSnapshot = idSet.ReadOnlySnapshot();
            var firstColumnIdFromIdSet = idSnapshot.First();
            var lastColumnIdFromIdSet = idSnapshot.Last();

            var inputsColumnRange = new ClosedInterval<uint>(firstColumnIdFromIdSet, lastColumnIdFromIdSet,
                firstColumnIdFromIdSet, lastColumnIdFromIdSet);

            if (useComputationZoneDepth)
            {
                //For display in TFM display, we shall compute the CSCAN at depth of the computationZone
                var currentDepthIndex = totalFocusingMethodContextGroup.ComputationZone.DepthOffsetCount.Value - 1;
                // DepthOffsetCount of 64 gives depth index 63, so the range is [0, 63] samples;
                // row 0 of the group is the row selected.
                var inputsDepthRange = new ClosedInterval<int>(0, currentDepthIndex, 0, currentDepthIndex);
                var rowSelection = rowIdConverter.ToDataComponent(new RowIdentifier()
                {
                    GroupId = totalFocusingMethodContextGroup.ID,
                    RowId = 0
                });

                var findCScanDataAtIndexInMultipleAScanConfiguration = new FindCScanDataAtIndexInMultipleAScanConfiguration(
                    FindCScanDataAtIndexInMultipleAScanConfiguration.UnitType.Sample,
                    FindCScanDataAtIndexInMultipleAScanConfiguration.DataType.Amplitude,
                    inputsColumnRange,
                    inputsDepthRange,
                    rowSelection,
                    FindCScanDataAtIndexInMultipleAScanConfiguration.FindCScanInAScanStrategy.Minimum,
                    FindCScanDataAtIndexInMultipleAScanConfiguration.PositionTypeEnum.DisplayPosition,
                    cScanDataId);
                ChainOrSet(findCScanDataAtIndexInMultipleAScanConfiguration);
            }
            else
            {
                //for network or file logging, the minimum overall CSCAN extracted from AScans is expected
                var findCScanDataInAScanConfiguration = new FindCScanDataInAScanConfiguration(inputsColumnRange,
                    FindCScanDataInAScanConfiguration.FindCScanInAScanStrategy.Minimum,
                    cScanDataId);
                // Only one of the two stages is appended, and both write to the same cScanDataId
                // that is returned.
                ChainOrSet(findCScanDataInAScanConfiguration);
            }
            return cScanDataId;
        }

        /// <summary>
        /// Appends the queue output node with a fixed capacity and locks the branch; the caller
        /// keeps the returned queue configuration.
        /// </summary>
        public PipelineConnectionQueueConfiguration ChainEnqueuer(PipelineConnectionQueueConfiguration.DequeueFrequency dequeueFrequency, string queueName, int capacity, uint rate)
        {
            Invariant();

            var queueConfig = new PipelineConnectionQueueConfiguration(queueName, dequeueFrequency)
            {
                Capacity = capacity,
                DequeueRatePerSecond = rate,
            };
            ConfigurationNode connection = queueConfig.CreateOutputNode();

            ChainOrSet(connection);
            // Set after the node is appended, so this call succeeds and every later Chain method
            // that checks Invariant throws.
            _enqueuerChained = true;

            return queueConfig;
        }
        /// <summary>
        /// Same as the overload above, but the queue sizes itself through IsAutoCapacity instead of
        /// taking a capacity.
        /// </summary>
        public PipelineConnectionQueueConfiguration ChainEnqueuer(PipelineConnectionQueueConfiguration.DequeueFrequency dequeueFrequency, string queueName, uint rate)
        {
            Invariant();

            var queueConfig = new PipelineConnectionQueueConfiguration(queueName, dequeueFrequency)
            {
                IsAutoCapacity = true,
                DequeueRatePerSecond = rate,
            };
            ConfigurationNode connection = queueConfig.CreateOutputNode();

            ChainOrSet(connection);
            _enqueuerChained = true;

            return queueConfig;
        }

        /// <summary>
        /// Appends an encoder simulator whose start and end positions span the data area, restoring
        /// the last known simulation type and manual patch position.
        /// </summary>
        public EncoderSimulatorConfiguration ChainEncoderPositionEmulator(IDataArea dataArea, IEncoding encoding, bool activateOverlapSupport)
        {
            Invariant();

            EncoderDefinition[] encoderDefinitions = _dataComponentEncoderDef.CreateEncoderDefinitions(encoding);

            Position startPosition;
            Position endPosition;
            // Raster inspections get raster patch positions; any other inspection type gets
            // one-line scan positions.
            if (encoding.InspectionType.Value == InspectionType.Raster)
            {
                DataLayerPositionUtils.CreateEmulationPatchPositionsForRasterScan(dataArea, out startPosition, out endPosition);
            }
            else
            {
                DataLayerPositionUtils.CreateEmulationPatchPositionsForOneLineScan(dataArea, out startPosition, out endPosition);
            }

            var config = new EncoderSimulatorConfiguration(startPosition, endPosition, encoderDefinitions)
            {
                IterationType = EncoderSimulation.LastKnownEncoderSimulationType,
                ActivateOverlapSupport = activateOverlapSupport,
            };

            // Applies the stored manual patch position when it is valid, resizing it to this
            // configuration's dimension if needed.
            AssignLastKnownManualSimulatorOptions(config);

            config.IterationType = EncoderSimulation.LastKnownEncoderSimulationType;

            ChainOrSet(config);

            return config;
        }

        /// <summary>
        /// Appends a digital input simulator that is constructed with 0 and driven by the given
        /// scan deck emulator.
        /// </summary>
        public DigitalInputSimulatorForTestConfiguration ChainDigitalInputEmulator(IHydraScanDeckEmulator scanDeckEmulator)
        {
            Invariant();

            var config = new DigitalInputSimulatorForTestConfiguration(0) {ScanDeckEmulator = scanDeckEmulator};

            ChainOrSet(config);

            return config;
        }

        /// <summary>
        /// Returns the head and tail of the chain and marks the chainer finalized; per the
        /// StartBranch note, a branch must be built before the chainer it came from.
        /// </summary>
        public Tuple<ConfigurationNode, ConfigurationNode> Build()
        {
            if (Finalized)
            {
                throw new InvalidOperationException("Cannot build a branch once finalized.");
            }

            // Fails on a chain where nothing was set, which can happen only with the empty
            // constructor.
            if (_firstNode == null || _lastConfigurationNode == null)
            {
                throw new InvalidOperationException("Nothing to build.");
            }

            // Marking the chainer finalized makes any later Build or Invariant-checked Chain call
            // throw.
            Finalized = true;

            return Tuple.Create(_firstNode, _lastConfigurationNode);
        }
        /// <summary>
        /// Appends directly through ChainOrSet; Invariant is not called here, so neither Finalized
        /// nor a chained enqueuer stops this call.
        /// </summary>
        public void ChainGpuNode(GpuBufferConfiguration configuration)
        {
            ChainOrSet(configuration);
        }

        #region Private API

        /// <summary>
        /// Guards every mutating public method; enqueuer is checked before Finalized, so a branch
        /// with both set reports the enqueuer message.
        /// </summary>
        private void Invariant()
        {
            if (_enqueuerChained)
            {
                throw new InvalidOperationException("Cannot change a branch once an enqueuer is chained.");
            }

            if (Finalized)
            {
                throw new InvalidOperationException("Cannot change a branch once finalized.");
            }
        }

        /// <summary>
        /// Builds one selector input. Amplitude uses only the gate id, while position also needs a
        /// Crossing or Peak event type; a null or other value throws.
        /// </summary>
        private static CScanDataSelectorConfiguration.Input ToCScanDataSelectorConfigurationInput(CScanDataIdentifier key, DataType dataType, ushort gateId, GateEventType? gateEventType)
        {
            var input = new CScanDataSelectorConfiguration.Input
            {
                DestinationDataId = key.ToUint()
            };

            if (dataType == DataType.Amplitude)
            {
                input.SetAmplitude(gateId);
            }
            else
            {
                if (gateEventType == null)
                {
                    throw new ArgumentNullException($"With {DataType.Position}, {nameof(GateEventType)} must not be null.");
                }

                switch (gateEventType.Value)
                {
                    case GateEventType.Crossing:
                        input.SetCrossing(gateId);
                        break;

                    case GateEventType.Peak:
                        input.SetPeak(gateId);
                        break;

                    default:
                        throw new NotSupportedException($"Unknwon enum value {gateEventType} for enum {nameof(GateEventType)}.");
                }
            }

            return input;
        }

        /// <summary>
        /// Builds a span input running from the source gate to the last gate, with each event type
        /// converted through EnumsConverter before it is stored.
        /// </summary>
        private static CScanSpanConfiguration.Input ToCScanSpanConfigurationInput(CScanDataIdentifier key, ushort sourceGateId, GateEventType sourceGateEventType,
            ushort lastGateId, GateEventType lastGateEventType)
        {
            var firstGate = new CScanSpanConfiguration.Gate() { GateId = sourceGateId, EventType = EnumsConverter.GateEventTypeConverter.ConvertBack(sourceGateEventType) };
            var secondGate = new CScanSpanConfiguration.Gate() { GateId = lastGateId, EventType = EnumsConverter.GateEventTypeConverter.ConvertBack(lastGateEventType) };

            return new CScanSpanConfiguration.Input() { DestinationId = key.ToUint(), First = firstGate, Second = secondGate };
        }

        /// <summary>
        /// An empty stage is not appended, so callers can always build both stage kinds and chain
        /// only the ones that have inputs.
        /// </summary>
        private void ChainValidCScanDataSelectorConfiguration(CScanDataSelectorConfiguration cscanDataSelectorConfiguration)
        {
            if (cscanDataSelectorConfiguration.Inputs.Count > 0)
            {
                ChainOrSet(cscanDataSelectorConfiguration);
            }
        }

        private void ChainValidCScanSpanConfiguration(CScanSpanConfiguration cscanSpanConfiguration)
        {
            if (cscanSpanConfiguration.Inputs.Count > 0)
            {
                ChainOrSet(cscanSpanConfiguration);
            }
        }

        /// <summary>
        /// Wraps a configuration in a new node, then appends it like any other node.
        /// </summary>
        private void ChainOrSet(IConfiguration configuration)
        {
            ChainOrSet(new ConfigurationNode(configuration));
        }

        /// <summary>
        /// The first node becomes both head and tail; each later node is attached to the tail
        /// through Chain.
        /// </summary>
        private void ChainOrSet(ConfigurationNode configurationNode)
        {
            if (_firstNode == null)
            {
                _firstNode = configurationNode;
                _lastConfigurationNode = _firstNode;
            }
            else
            {
                // The value returned by Chain becomes the new tail, so a sequence A, B, C is
                // chained A, then B after A, then C after B.
                _lastConfigurationNode = _lastConfigurationNode.Chain(configurationNode);
            }
        }

        /// <summary>
        /// Returns the value of the first entry in enumeration order; an empty dictionary makes
        /// Enumerable.First throw.
        /// </summary>
        private static DataSelection SelectConfigurationFromDataSelections(Dictionary<CScanDataIdentifier, DataSelection> minimumThicknessReadingsDataSelections)
        {
            return minimumThicknessReadingsDataSelections.First().Value;
        }

        /// <summary>
        /// Restores the global last known iteration type and, when one is stored, the last manual
        /// patch position.
        /// </summary>
        private static void AssignLastKnownManualSimulatorOptions(EncoderSimulatorConfiguration encoderSimulatorConfig)
        {
            encoderSimulatorConfig.IterationType = EncoderSimulation.LastKnownEncoderSimulationType;

            var lastKnownManualPatchPosition = EncoderSimulation.LastKnownManualPatchPosition;

            // A missing or invalid stored position leaves ManualPatchPosition as the constructor
            // set it.
            if ((lastKnownManualPatchPosition == null) || !(lastKnownManualPatchPosition.IsValid))
            {
                return;
            }

            PositionDimension configurationPositionDimension = encoderSimulatorConfig.PositionDimension();

            // A stored position with a matching dimension is assigned as is.
            if (configurationPositionDimension == lastKnownManualPatchPosition.Dimension)
            {
                encoderSimulatorConfig.ManualPatchPosition = lastKnownManualPatchPosition;
            }
            else
            {
                // With a different dimension, a copy is resized to the configuration's dimension
                // count, which is the enum's numeric value, and that copy is assigned.
                var dimensionCount = (int)configurationPositionDimension;
                var editablePosition = new EditablePosition(lastKnownManualPatchPosition);

                editablePosition.ResizeIndex(dimensionCount);

                encoderSimulatorConfig.ManualPatchPosition = editablePosition;
            }
        }

        #endregion
    }
}
