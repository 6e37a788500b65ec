/*
 * Builds the acquisition data pipeline as a tree of configuration nodes and turns it into a
 * runnable pipeline composite. The tree starts at the acquisition unit's data source. Encoder and
 * digital-input emulators are chained in when the device is emulated, followed by a cycle-ID node,
 * a raw-cycle file destination, and 20, 60 and 5 Hz client branches built by separate builders.
 * InitializeExternalClient and a non-empty ExternalDataConfigurationCollection are both needed
 * before Create adds anything beyond the source, the cycle-ID node and the digital output branch.
 * UpdateFactory fills DataLayerGroups, which the destinations and builders read during Create;
 * until it runs they receive null. Each Create resets the soft ID generator that all branch
 * builders share, and recreates the disposable and clearable composites.
 */
namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition
{
    using BaseUtil.Net.Extensions;
    using Minoza.BusinessCore.Capabilities;
    using Minoza.BusinessCore.Data;
    using Minoza.BusinessCore.Data.Process;
    using Minoza.BusinessCore.DataArea;
    using Minoza.BusinessCore.DeveloperSettings;
    using Minoza.BusinessCore.Diagnostic;
    using Minoza.BusinessCore.Extensions;
    using Minoza.BusinessCore.FullMatrixCapture;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Pipeline.Factory.GpuNode;
    using Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition.TestProxy;
    using Minoza.BusinessCore.Utils;
    using IActivatable = Minoza.BusinessCore.Utils.IActivatable;
    using Minoza.DataComponent;
    using Minoza.DataComponent.ProcessConfiguration;
    using Minoza.DataComponent.RawData;
    using Minoza.Model;
    using Minoza.Model.Data;
    using Minoza.Model.Inspection;
    using Minoza.Model.Inspection.Encoder.Preset;
    using EncoderPresetId = Minoza.Model.Setup.Enums.EncoderPresetId;
    using Minoza.Model.UltrasoundTechnology;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal sealed class AcquisitionPipelineFactory : IPipelineAbstractFactory
    {
        /// <summary>
        /// Passed together with ACQUISITION_BUFFER_COUNT to
        /// AllocatorConfiguration.SetDataComponentAllocator once the client branches exist, sizing
        /// the data component allocator.
        /// </summary>
        internal const int ACQUISITION_CYCLE_MAX_COUNT_IN_BUNCH = 800;
        internal const int ACQUISITION_BUFFER_COUNT = 4;

        /// <summary>
        /// Lowest soft data ID: the generator hands out IDs from 4096 up to uint.MaxValue and
        /// restarts at 4096 on every Create.
        /// </summary>
        private const ushort MinimumSoftDataId = 4096;
        private const string AcquisitionPipelineId = "Business acquisition data Pipeline";
        private const string XmlConfigurationFilePrefix = "ConfigurationTree_AcquisitionState_";

        /// <summary>
        /// Null until InitializeExternalClient runs, and while null IsExternalClientConfigured
        /// stays false, so no client branch or file destination is built.
        /// </summary>
        private IContextGroupList _contextGroups = null;
        private IAcquisitionConfiguration _acquisitionConfiguration = null;
        private readonly IDataComponent _dataComponent = null;
        private readonly IAcquisitionUnit _sourceAcquisitionUnit;
        private readonly DeviceCapabilities _deviceCapabilities = null;
        private readonly IInspectionCycleIdAccessor _inspectionCycleIdAccessor = null;
        private readonly ITrackingContextChangedEventRaiser _trackingContextChangedEventRaiser = null;
        /// <summary>
        /// One generator is given to every branch builder through SoftIdGenerator, so soft IDs stay
        /// distinct across the 20, 60 and 5 Hz branches of one Create.
        /// </summary>
        private readonly BaseUtil.Net.Id.IIdGenerator<uint> _softIdGenerator = null;
        /// <summary>
        /// Holds the acquisition tree under TreeId.Acquisition plus each builder's optional trees
        /// under its frequency key; Create clears it before filling it again.
        /// </summary>
        private readonly ConfigurationTreeCollection<TreeId> _configurationTreeCollection = null;
        private readonly IContextIdConverter _contextIdConverter;
        private readonly IRowIdConverter _rowIdConverter;
        private readonly IEncoding _encoding;
        private readonly IInternalDataFileArea _dataFileArea;
        private readonly Action<IGpuBufferAllocator> _setBusinessAllocator;
        private readonly bool _isDeviceEmulated;

        /// <summary>
        /// Replaced on each Create and handed to the resulting pipeline; Dispose only reaches the
        /// most recently created composite.
        /// </summary>
        private BaseUtil.Net.Disposable.DisposableComposite _additionalDisposableResources = null;
        /// <summary>
        /// Collects each branch builder's DataClearable for the latest Create and is exposed as
        /// LastCreatedDataClearable.
        /// </summary>
        private DataClearableComposite _dataClearables = null;

        private readonly DigitalOutputBranchBuilder _digitalOutputBranchBuilder;
        private readonly HydroFormBranchBuilder _hydroFormBranchBuilder;
        private readonly Func<int, IReadOnlyList<int>> _getPositionBeamScanOffsetByGroup;

        internal IInternalDataFileArea DataFileArea
        {
            get
            {
                return _dataFileArea;
            }
        }

        internal IContextGroupList ContextGroups
        {
            get
            {
                return _contextGroups;
            }
        }

        /// <summary>
        /// Gets or sets the collection of data configurations to define for external client.
        /// </summary>
        public IDataConfigurationCollection ExternalDataConfigurationCollection { get; set; }

        public IEnumerable<ConfigurationTree> LastCreatedConfigurationTrees
        {
            get
            {
                return _configurationTreeCollection;
            }
        }

        public IDataClearable LastCreatedDataClearable
        {
            get
            {
                return _dataClearables;
            }
        }

        public GroupOffsetProvider GroupOffsetProvider
        {
            get
            {
                return null;
            }
        }

        public IRawCycleFileDataSource PipelineDataSource
        {
            get
            {
                return null;
            }
        }

        public DataStorageType DataStorageType { get; set; }

        public IDataPublisher LastCreatedDataPublisher
        {
            get
            {
                return NullDataPublisher.Instance;
            }
        }

        /// <summary>
        /// Set once in the constructor to a NullActivatable and not changed by Create, so it never
        /// reflects a created pipeline.
        /// </summary>
        public IActivatable LastCreatedBufferActivatable { get; }

        public IActivatable LastCreatedCycleActivatable { get; }

        public PipelineFlowSwitches PipelineFlowSwitches
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Reads and writes pass straight through to the shared data file area. A file set here is
        /// the one the destination branches pick up when Create runs.
        /// </summary>
        public IRawCycleFile RawCycleFile
        {
            get
            {
                return _dataFileArea.RawCycleFile;
            }
            set
            {
                _dataFileArea.RawCycleFile = value;
            }
        }

        public IHydraScanDeckEmulator ScanDeckEmulator { get; set; }

        public IReadOnlyList<Group> DataLayerGroups { get; private set; }

        public CreationMode Mode { get; }

        /// <summary>
        /// Throws for a null in any required dependency. The tracking event raiser and the
        /// allocator callback are stored without a null check.
        /// </summary>
        public AcquisitionPipelineFactory(
            IDataComponent dataComponent,
            IAcquisitionUnit sourceAcquisitionUnit,
            DeviceCapabilities deviceCapabilities,
            IInspectionCycleIdAccessor inspectionCycleIdAccessor,
            ITrackingContextChangedEventRaiser trackingContextChangedEventRaiser,
            IContextIdConverter contextIdConverter,
            IRowIdConverter rowIdConverter,
            Action<IGpuBufferAllocator> setBusinessAllocator,
            IEncoding encoding,
            IInternalDataFileArea dataFileArea,
            bool isDeviceEmulated,
            Func<int, IReadOnlyList<int>> getPositionBeamScanOffsetsByGroup,
            CreationMode mode)
        {
            dataComponent.ThrowIfNull(nameof(dataComponent));
            sourceAcquisitionUnit.ThrowIfNull(nameof(sourceAcquisitionUnit));
            deviceCapabilities.ThrowIfNull(nameof(deviceCapabilities));
            inspectionCycleIdAccessor.ThrowIfNull(nameof(inspectionCycleIdAccessor));
            contextIdConverter.ThrowIfNull(nameof(contextIdConverter));
            rowIdConverter.ThrowIfNull(nameof(rowIdConverter));
            encoding.ThrowIfNull(nameof(encoding));
            dataFileArea.ThrowIfNull(nameof(dataFileArea));
            getPositionBeamScanOffsetsByGroup.ThrowIfNull(nameof(getPositionBeamScanOffsetsByGroup));

            _dataComponent = dataComponent;
            _sourceAcquisitionUnit = sourceAcquisitionUnit;
            _deviceCapabilities = deviceCapabilities;
            _inspectionCycleIdAccessor = inspectionCycleIdAccessor;
            _trackingContextChangedEventRaiser = trackingContextChangedEventRaiser;

            _contextIdConverter = contextIdConverter;
            _rowIdConverter = rowIdConverter;
            _encoding = encoding;
            _dataFileArea = dataFileArea;
            _isDeviceEmulated = isDeviceEmulated;
            _setBusinessAllocator = setBusinessAllocator;
            _getPositionBeamScanOffsetByGroup = getPositionBeamScanOffsetsByGroup;
            Mode = mode;

            // Unsigned IDs from MinimumSoftDataId through uint.MaxValue, advanced by the library's
            // uint increment handler.
            _softIdGenerator = new BaseUtil.Net.Id.IdGenerator<uint>(MinimumSoftDataId, uint.MaxValue, BaseUtil.Net.Id.IdGenerator<uint>.UintIncrementHandler);
            _configurationTreeCollection = new ConfigurationTreeCollection<TreeId>();

            // Both activatables are null objects, so callers can activate them without checking
            // for null.
            LastCreatedBufferActivatable = new NullActivatable();
            LastCreatedCycleActivatable = new NullActivatable();

            _digitalOutputBranchBuilder = new DigitalOutputBranchBuilder(contextIdConverter, _encoding);
            _hydroFormBranchBuilder = new HydroFormBranchBuilder(_encoding);
        }

        /// <summary>
        /// True only after InitializeExternalClient has stored both the groups and the
        /// configuration, and the external collection holds at least one entry. Every
        /// client-dependent helper below checks this first and falls back to false or does nothing.
        /// </summary>
        private bool IsExternalClientConfigured
        {
            get
            {
                bool result = ExternalDataConfigurationCollection != null && ExternalDataConfigurationCollection.Count > 0;
                return _contextGroups != null && _acquisitionConfiguration != null && result;
            }
        }

        /// <summary>
        /// Disposes the branch builders gathered by the last Create; before any Create the
        /// composite is null and nothing happens.
        /// </summary>
        public void Dispose()
        {
            _additionalDisposableResources?.Dispose();
        }

        /// <summary>
        /// Builds the whole tree, attaches client branches and the digital output branch, then
        /// produces the pipeline composite. The order matters: the nodes that
        /// AddExternalConfiguration hangs branches on come out of CreateTree.
        /// </summary>
        public IPipeline Create(IList<IWritableDataDestination> createdOutputs)
        {
            createdOutputs.ThrowIfNull();

            // Reloaded first so that CreateTree sees the current UseAcquisitionProxy setting.
            DeveloperSettingsFile.LoadCurrent();

            _additionalDisposableResources = new BaseUtil.Net.Disposable.DisposableComposite();
            _dataClearables = new DataClearableComposite();

            // Restarts soft IDs at 4096 so each newly created pipeline numbers its soft data from
            // the same base.
            _softIdGenerator.Reset();

            ConfigurationNode encoderNode;
            var businessPipeline = CreateTree(out ConfigurationNode mainNode, out encoderNode);
            businessPipeline.DebugName = AcquisitionPipelineId;
            // Clearing before the swap drops optional trees that builders registered in an earlier
            // Create, so stale trees are not built again.
            _configurationTreeCollection.ClearAll();
            _configurationTreeCollection.Swap(TreeId.Acquisition, businessPipeline);

            // mainNode is the cycle-ID node. encoderNode is either the position destination node
            // or that same cycle-ID node, as decided in CreateTree.
            AddExternalConfiguration(createdOutputs, mainNode, encoderNode);

            // When no 20 Hz branch and no destination ended up under encoderNode, a bare output
            // node is added so the node has a child. For example, a calibration-encoder setup
            // returns early from CreateTree with an empty cycle-ID node.
            if (encoderNode.Count == 0)
            {
                encoderNode.Add(new ConfigurationNode(new OutputConfiguration()));
            }

            // Calibration pipelines get no digital output or HydroFORM branch.
            if (Mode != CreationMode.Calibration)
            {
                AddDigitalOutputBranch(mainNode);
            }

            // Builds one composite from every tree in the collection; the callback supplies debug
            // names for the non-acquisition trees.
            var result = _configurationTreeCollection.CreatePipelineComposite(TreeId.Acquisition, _dataComponent, CreateConfigurationTreeDebugName, Mode);
            if (DiagnosticSingleton.Instance.Logger.IsEnabled)
            {
                ConfigurationTreeXmlSerializer.LogTrees(XmlConfigurationFilePrefix, LastCreatedConfigurationTrees);
            }

            result.AdditionalDisposableResources = _additionalDisposableResources;
            // Copies the debug option that marks out-of-tolerance signal into the data component's
            // developer settings on every Create.
            _dataComponent.DeveloperSettings.SignalToleranceOverflow = DebugOptions.OutsideToleranceIsBlue;
            return result;
        }

        /// <summary>
        /// Both arguments are required. Storing them is what lets IsExternalClientConfigured become
        /// true, provided the external collection is also non-empty.
        /// </summary>
        public void InitializeExternalClient(IContextGroupList contextGroups, IAcquisitionConfiguration acquisitionConfiguration)
        {
            contextGroups.ThrowIfNull(nameof(contextGroups));
            acquisitionConfiguration.ThrowIfNull(nameof(acquisitionConfiguration));

            _contextGroups = contextGroups;
            _acquisitionConfiguration = acquisitionConfiguration;
        }

        /// <summary>
        /// Derives DataLayerGroups from the stored context groups. Calling it before
        /// InitializeExternalClient passes null groups.
        /// </summary>
        public void UpdateFactory()
        {
            DataLayerGroups = FactoryUtilities.CreateDataLayerGroups(_contextGroups);
        }

        /// <summary>
        /// The linear flag is true only when every group is phased-array conventional with linear
        /// beam formation, and the TFM flag is true when any group is a TFM group. For an empty
        /// list, All yields true and Any yields false, so the result equals isRaster.
        /// </summary>
        public static bool ActivateOverlapSupport(IContextGroupList groups, bool isRaster)
        {
            var bound = groups.FilterByType<ITotalFocusingMethodContextGroup>().Any();
            return ActivateOverlapSupport(
                groups.All(group =>
                {
                    return group is IPhasedArrayConventionalContextGroup pac && pac.BeamFormationType.Value == FormationType.Linear;
                }),
                bound,
                isRaster);
        }

        /// <summary>
        /// With a TFM group the answer is just isRaster. Without one it needs both raster and
        /// all-linear groups: for example, raster with one sectorial group gives false. A
        /// non-raster inspection always gives false.
        /// </summary>
        public static bool ActivateOverlapSupport(bool hasLinearAtZeroGroup, bool hasTfmGroup, bool isRaster)
        {
            return hasTfmGroup ? isRaster : isRaster && hasLinearAtZeroGroup;
        }

        /// <summary>
        /// A HydroFORM2 preset gets only the HydroFORM branch, with the scan deck emulator assigned
        /// when the branch is built, and returns early. Every other case goes through the generic
        /// digital output branch.
        /// </summary>
        private void AddDigitalOutputBranch(ConfigurationNode lastConfigurationNode)
        {
            if (IsPresetHydroFormTwo())
            {
                var hydroFormBranch = _hydroFormBranchBuilder.AddHydroFormBranchIfNeeded(lastConfigurationNode, _contextGroups);
                if (hydroFormBranch != null)
                {
                    hydroFormBranch.ScanDeckEmulator = ScanDeckEmulator;
                }
                return;
            }

            var digitalOutputBranch = _digitalOutputBranchBuilder.BuildDigitalOutputBranch(lastConfigurationNode, _contextGroups);
            if (digitalOutputBranch != null)
            {
                var scannerHasDigitalOutput = ScannerHasDigitalOutput();
                // Overrun and coupling checks are switched off when no configured preset has
                // physical LEDs. HydroFORM2 never reaches this point, so only HSMT_Flex or
                // HydroFORM keep them on.
                if(digitalOutputBranch.OverrunCheckParam.IsEnable && !scannerHasDigitalOutput)
                {
                    digitalOutputBranch.OverrunCheckParam.IsEnable = false;
                }

                if (digitalOutputBranch.CouplingCheckParam.IsEnable && !scannerHasDigitalOutput)
                {
                    digitalOutputBranch.CouplingCheckParam.IsEnable = false;
                }
            }
        }

        /// <summary>
        /// Any data configuration with a HydroFORM2 encoder preset is enough; without a configured
        /// client the answer is false.
        /// </summary>
        private bool IsPresetHydroFormTwo()
        {
            if (IsExternalClientConfigured)
            {
                return ExternalDataConfigurationCollection.Any(config => config.EncoderConfiguration.EncoderPresetId == EncoderPresetId.HydroFORM2);
            }

            return false;
        }

        private bool ScannerHasDigitalOutput()
        {
            if (!IsExternalClientConfigured)
            {
                return false;
            }

            // True if at least one configuration uses a preset that ScannerHasPhysicalLeds
            // accepts.
            return ExternalDataConfigurationCollection.Any(ScannerHasPhysicalLeds);
        }

        /// <summary>
        /// Accepts exactly three presets: HydroFORM2, HSMT_Flex and HydroFORM.
        /// </summary>
        private static bool ScannerHasPhysicalLeds(DataConfiguration config)
        {
            return config.EncoderConfiguration.EncoderPresetId == EncoderPresetId.HydroFORM2
                    || config.EncoderConfiguration.EncoderPresetId == EncoderPresetId.HSMT_Flex
                    || config.EncoderConfiguration.EncoderPresetId == EncoderPresetId.HydroFORM;
        }

        /// <summary>
        /// When any configuration uses a calibration encoder, CreateTree skips the file destination
        /// branch.
        /// </summary>
        private bool HasEncoderCalibrationConfiguration()
        {
            if (IsExternalClientConfigured)
            {
                return ExternalDataConfigurationCollection.Any(dataConfiguration => dataConfiguration.EncoderConfiguration.IsCalibrationEncoder);
            }

            return false;
        }

        /// <summary>
        /// Category branches (60 and 5 Hz) go under the cycle-ID node. The 20 Hz branches go under
        /// encoderNode, which is the position destination node in position-encoded inspections.
        /// </summary>
        private void AddExternalConfiguration(IList<IWritableDataDestination> createdOutputs, ConfigurationNode lastConfigurationNode, ConfigurationNode encoderNode)
        {
            if (!IsExternalClientConfigured)
            {
                return;
            }

            var queueUnits = CreateFifoQueueClientBranches(createdOutputs);
            lastConfigurationNode.AddRange(queueUnits.Item2);
            encoderNode.AddRange(queueUnits.Item1);
        }

        /// <summary>
        /// Patch-index positions used as both limits for 5 Hz data streams in calibration mode.
        /// </summary>
        private static readonly Position EmptyPosition = new Position(PositionUnitType.PatchIndex);
        private static readonly Tuple<Position, Position> EmptyPositionLimits = Tuple.Create(EmptyPosition, EmptyPosition);

        /// <summary>
        /// Keys for trees in the configuration tree collection and for the debug names given to
        /// them.
        /// </summary>
        private enum TreeId
        {
            Acquisition,
            SixtyHertz,
            FiveHertz,
            TwentyHertz,
            RealTimeBuffer,
            TotalFocusingTop,
            TotalFocusingSide
        }

        /// <summary>
        /// Returns the acquisition tree; mainNode ends as the cycle-ID node. encoderNode is
        /// reassigned to the position destination node when a client is configured, no calibration
        /// encoder exists and the inspection is not time-encoded.
        /// </summary>
        private ConfigurationTree CreateTree(out ConfigurationNode mainNode, out ConfigurationNode encoderNode)
        {
            var dataSource = _sourceAcquisitionUnit.CreateDataSource();
            // The developer setting wraps the real source in a proxy while keeping the same tree
            // shape.
            if (DeveloperSettingsFile.CurrentSettings.PipelineFactorySettings.UseAcquisitionProxy)
            {
                dataSource = new AcquisitionUnitProxy(dataSource);
            }

            // The source node carries the encoder ID map built from the scan-axis mapping.
            var businessPipeline = new ConfigurationTree(new DataSourceConfiguration(dataSource){EncoderIdMap = CreateEncoderIdMap()});

            mainNode = businessPipeline.SourceNode;

            // The emulators sit between the source and the cycle-ID node, and the node returned as
            // Item2 becomes the new attach point.
            if (GetIsEncoderEmulationNeeded())
            {
                var chainer = new ConfigurationTreeNodeChainer(mainNode);

                bool isOverlappingEnabled = ActivateOverlapSupport(_contextGroups, _encoding.InspectionType.Value == InspectionType.Raster);
                chainer.ChainEncoderPositionEmulator(_dataFileArea, _encoding, isOverlappingEnabled);
                chainer.ChainDigitalInputEmulator(ScanDeckEmulator);
                var emulatorNodes = chainer.Build();
                mainNode = emulatorNodes.Item2;
            }

            // The closures read and write the accessor's cycle ID directly, so the node always
            // works on the accessor's live value rather than a copy.
            encoderNode = new ConfigurationNode(new CycleIDGenerationConfiguration(() => _inspectionCycleIdAccessor.InspectionCycleId,
                                                                      (value) => _inspectionCycleIdAccessor.InspectionCycleId = value));
            mainNode.Add(encoderNode);

            mainNode = encoderNode;

            // Without a configured client, or with a calibration encoder, the tree ends at the
            // cycle-ID node and no file destination is added.
            if (!IsExternalClientConfigured || HasEncoderCalibrationConfiguration())
            {
                return businessPipeline;
            }

            ConfigurationNode destinationNode;
            // Position-encoded inspections store by encoder position, and time-encoded inspections
            // use the linear raw-cycle destination.
            if (!_encoding.IsInspectionWithTimeEncoder())
            {
                // Reassigning encoderNode makes Create attach the 20 Hz branches and any fallback
                // output under the position destination instead of the cycle-ID node.
                destinationNode = encoderNode = CreateDestinationByPositionFileBranch();
            }
            else
            {
                destinationNode = CreateLinearDestinationFileBranch();
            }

            mainNode.Add(destinationNode);

            return businessPipeline;
        }

        /// <summary>
        /// The scan-axis encoder ID becomes null when the scan axis is mapped to the time encoder;
        /// otherwise it is the identifier converted to uint.
        /// </summary>
        private EncoderIdMapConfiguration CreateEncoderIdMap()
        {
            var scanAxisIdentifier = _encoding.AxisToEncoderMapping[EncoderAxis.Scan].Value;

            return new EncoderIdMapConfiguration()
            {
                ScanAxisEncoderId = scanAxisIdentifier == EncoderIdentifier.TimeEncoderIdentifier ? default(uint?) : scanAxisIdentifier.ToUint(),
            };
        }

        /// <summary>
        /// Emulation runs only on an emulated device where no axis uses the time encoder. For
        /// example, an emulated device with a time-encoded scan axis gets no emulators.
        /// </summary>
        private bool GetIsEncoderEmulationNeeded()
        {
            bool isTimeEncodingUsed = _encoding.AxisToEncoderMapping.Any(axisIdentifierPair => axisIdentifierPair.Value.Value == EncoderIdentifier.TimeEncoderIdentifier);
            return _isDeviceEmulated && !isTimeEncodingUsed;
        }

        /// <summary>
        /// The file is null when saving is disabled by debug option or argument, or when Mode is
        /// not Acquisition, so only real acquisitions write the raw cycle file. Every caller here
        /// uses the default false.
        /// </summary>
        private ConfigurationNode CreateDestinationByPositionFileBranch(bool disableSaveData = false)
        {
            var configuration = new EncoderPlacementConfiguration(Model.DebugOptions.FileOptionDisableSave || disableSaveData || Mode != CreationMode.Acquisition ? null : RawCycleFile)
            {
                GetPositionBeamScanOffsetByGroup = _getPositionBeamScanOffsetByGroup,
                FileOptionDisableSave = Model.DebugOptions.FileOptionDisableSave,
            };

            var encoderDefinitions = new List<EncoderDefinition>();
            // Builds one definition per mapped axis, with step count, inverse polarity and
            // tolerance taken from the encoding's encoder entry.
            foreach (var mapping in _encoding.AxisToEncoderMapping.Values)
            {
                var encoderIdentifier = mapping.Value;
                encoderDefinitions.Add(new EncoderDefinition()
                {
                    EncoderId = encoderIdentifier.ToUint(),
                    StepCount = _encoding.GetEncoderStepCount(encoderIdentifier),
                    PolarityReversed = _encoding.Encoders[encoderIdentifier].Polarity.Value == Minoza.Model.Inspection.Encoder.Polarity.Inverse,
                    Tolerance = _encoding.Encoders[encoderIdentifier].Tolerance.Value
                });
            }

            // Uses the same overlap rule as the emulator chain: raster inspections, with either a
            // TFM group or all-linear groups.
            configuration.ActivateOverlapSupport = ActivateOverlapSupport(_contextGroups, _encoding.InspectionType.Value == InspectionType.Raster);
            configuration.Groups = DataLayerGroups;
            configuration.EncoderDefinitions = encoderDefinitions;
            configuration.IndexResolution = _dataFileArea.IndexCellResolution.Value;

            return new ConfigurationNode(configuration);
        }

        private ConfigurationNode CreateLinearDestinationFileBranch()
        {
            // Unlike the position branch, only the debug option nulls the file here; Mode is not
            // consulted.
            var fileToUse = Model.DebugOptions.FileOptionDisableSave ? null : RawCycleFile;
            var configuration = ConfigureDataTypeOutputFilter(new RawCycleDataDestinationConfiguration(fileToUse, true));
            configuration.FileOptionDisableSave = Model.DebugOptions.FileOptionDisableSave;
            configuration.FileOptionWriteAsync = Model.DebugOptions.FileOptionWriteAsync;

            configuration.Groups = DataLayerGroups;
            configuration.GetPositionBeamScanOffsetByGroup = _getPositionBeamScanOffsetByGroup;
            return new ConfigurationNode(configuration);
        }

        private RawCycleDataDestinationConfiguration ConfigureDataTypeOutputFilter(RawCycleDataDestinationConfiguration configuration)
        {
            // C-scan-only storage drops the A-scans from the saved types; every other storage type
            // keeps the defaults.
            if (DataStorageType == DataStorageType.CScan)
            {
                configuration.DataTypesToSave.Remove(RawCycleDataDestinationConfiguration.DataTypes.AScan);
            }
            return configuration;
        }

        /// <summary>
        /// Validates the external configurations against the context groups, then builds 20 Hz, 60
        /// Hz and 5 Hz branches in that order. The allocator is set only after all branches exist.
        /// Item1 holds encoder-side branches and Item2 holds category branches.
        /// </summary>
        private Tuple<List<ConfigurationNode>, List<ConfigurationNode>> CreateFifoQueueClientBranches(IList<IWritableDataDestination> createdOutputs)
        {
            ExternalDataConfigurationCollection.ValidateDataConfigurationWithGroupConfigurations(_contextGroups);

            var encoderBranches = new List<ConfigurationNode>();
            var categoryBranches = new List<ConfigurationNode>();

            AddGpuBranches(encoderBranches, createdOutputs);
            // When a TFM configuration runs on the GPU, the 60 Hz branch is skipped entirely.
            if (!IsTfmGpu())
            {
                Add60HzQueueBranches(categoryBranches, createdOutputs);
            }

            Add5HzQueueBranches(categoryBranches, createdOutputs);

            AllocatorConfiguration.SetDataComponentAllocator(ExternalDataConfigurationCollection, _dataComponent, DataLayerGroups, ACQUISITION_CYCLE_MAX_COUNT_IN_BUNCH, ACQUISITION_BUFFER_COUNT, _setBusinessAllocator);

            return Tuple.Create(encoderBranches, categoryBranches);
        }

        private void AddGpuBranches(IList<ConfigurationNode> branches, IList<IWritableDataDestination> createdOutputs)
        {
            // Looks up the configuration keyed by 20 Hz; with none, no GPU branch is built.
            if (!ExternalDataConfigurationCollection.TryGet(20u, out var dataConfiguration))
            {
                return;
            }

            Add20HzBranches(branches, createdOutputs, dataConfiguration);
        }

        /// <summary>
        /// Only the first TFM scan configuration of each data configuration is checked for a GPU; a
        /// later one with a GPU is not considered.
        /// </summary>
        private bool IsTfmGpu()
        {
            foreach (var dataConfiguration in ExternalDataConfigurationCollection)
            {
                if (dataConfiguration.TotalFocusingMethodScanConfigurations().Any()
                    && dataConfiguration.TotalFocusingMethodScanConfigurations().First().Gpu != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Needs both a 60 Hz configuration and the builder's own IsBranchNeeded check before
        /// building.
        /// </summary>
        private void Add60HzQueueBranches(IList<ConfigurationNode> branches, IList<IWritableDataDestination> createdOutputs)
        {
            if (!ExternalDataConfigurationCollection.TryGet(60u, out var dataConfiguration))
            {
                return;
            }

            if (!BusinessCycleBranchBuilder60Hz.IsBranchNeeded(dataConfiguration))
            {
                return;
            }

            var branchBuilder = new BusinessCycleBranchBuilder60Hz(_contextGroups, _dataFileArea, _contextIdConverter, _acquisitionConfiguration, _trackingContextChangedEventRaiser, _deviceCapabilities, DataLayerGroups, Mode)
            {
                SoftIdGenerator = _softIdGenerator,
            };

            var createdBranches = branchBuilder.CreateBranch(dataConfiguration.CycleFrequencyInHertz, dataConfiguration, createdOutputs);
            AddRange(branches, createdBranches);
            // Registers the builder's optional trees under the 60 Hz key so
            // CreatePipelineComposite builds them too. The builder and its clearable are tracked
            // for disposal and clearing.
            _configurationTreeCollection.Swap(TreeId.SixtyHertz, branchBuilder.OptionalPipelineTrees);
            _additionalDisposableResources.Add(branchBuilder);
            _dataClearables.Add(branchBuilder.DataClearable);
        }

        /// <summary>
        /// Same pattern as the 60 Hz branch, but its branches go to the encoder-side list passed in
        /// by AddGpuBranches.
        /// </summary>
        private void Add20HzBranches(IList<ConfigurationNode> branches, IList<IWritableDataDestination> createdOutputs, DataConfiguration dataConfiguration)
        {
            if (!BusinessCycleBranchBuilder20Hz.IsBranchNeeded(dataConfiguration))
            {
                return;
            }

            var branchBuilder = new BusinessCycleBranchBuilder20Hz(_contextGroups, _dataFileArea, _contextIdConverter, _acquisitionConfiguration, _trackingContextChangedEventRaiser, _deviceCapabilities, DataLayerGroups, Mode)
            {
                SoftIdGenerator = _softIdGenerator
            };

            var createdBranches = branchBuilder.CreateBranch(dataConfiguration.CycleFrequencyInHertz, dataConfiguration, createdOutputs);
            AddRange(branches, createdBranches);
            _configurationTreeCollection.Swap(TreeId.TwentyHertz, branchBuilder.OptionalPipelineTrees);
            _additionalDisposableResources.Add(branchBuilder);
            _dataClearables.Add(branchBuilder.DataClearable);
        }

        /// <summary>
        /// Same lookup and check as the other frequencies, keyed by 5 Hz.
        /// </summary>
        private void Add5HzQueueBranches(IList<ConfigurationNode> branches, IList<IWritableDataDestination> createdOutputs)
        {
            if (!ExternalDataConfigurationCollection.TryGet(5u, out var dataConfiguration))
            {
                return;
            }

            if (!BusinessCycleBranchBuilder5Hz.IsBranchNeeded(dataConfiguration))
            {
                return;
            }

            // Unlike the other builders, this one also receives the row ID converter and
            // GetDataStreamLimits as a delegate, so the limits come from the factory's current
            // state.
            var branchBuilder = new BusinessCycleBranchBuilder5Hz(_contextGroups, _dataFileArea, _contextIdConverter, _rowIdConverter, _acquisitionConfiguration, _trackingContextChangedEventRaiser, _deviceCapabilities, GetDataStreamLimits, DataLayerGroups, Mode)
            {
                SoftIdGenerator = _softIdGenerator
            };

            var createdBranches = branchBuilder.CreateBranch(dataConfiguration.CycleFrequencyInHertz, dataConfiguration, createdOutputs);
            AddRange(branches, createdBranches);
            _configurationTreeCollection.Swap(TreeId.FiveHertz, branchBuilder.OptionalPipelineTrees);
            _additionalDisposableResources.Add(branchBuilder);
            _dataClearables.Add(branchBuilder.DataClearable);
        }

        /// <summary>
        /// Only the optional tree keys have names. Any other id, including Acquisition, throws
        /// ArgumentException.
        /// </summary>
        private static string CreateConfigurationTreeDebugName(TreeId id)
        {
            switch (id)
            {
                case TreeId.SixtyHertz:
                    return "60Hz, Single context, A-Scan data, C-Scan descriptors";

                case TreeId.TwentyHertz:
                    return "20Hz, Multi-context, A-Scan data";

                case TreeId.FiveHertz:
                    return "5Hz, Single context, C-Scan";

                case TreeId.RealTimeBuffer:
                    return "RealTime, Buffers, C-Scan";

                case TreeId.TotalFocusingTop:
                    return "20Hz, Multi context, TotalFocusingMethodTopScan Data";

                case TreeId.TotalFocusingSide:
                    return "20Hz, Multi context, TotalFocusingMethodSideScan Data";
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// A null sequence adds nothing, since builders may return null instead of a branch list.
        /// </summary>
        private static void AddRange<T>(ICollection<T> list, IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (T item in items)
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Raster inspections always take patch-line positions, even in calibration mode. Other
        /// calibration pipelines get the empty patch-index limits, and the rest use one-line scan
        /// positions from the data file area.
        /// </summary>
        private Tuple<Position, Position> GetDataStreamLimits()
        {
            if (_encoding.InspectionType.Value == InspectionType.Raster)
            {
                DataLayerPositionUtils.CreateEmulationPatchPositionsForRasterScan(_dataFileArea, out var baseLine, out var currentPatchLine);
                return Tuple.Create(baseLine, currentPatchLine);
            }

            if (Mode == CreationMode.Calibration)
            {
                return EmptyPositionLimits;
            }

            DataLayerPositionUtils.CreateEmulationPatchPositionsForOneLineScan(_dataFileArea, out var basePosition, out var currentPatchPosition);
            return Tuple.Create(basePosition, currentPatchPosition);
        }
    }
}
