/*
 * Builds the analysis-mode pipeline that replays a raw cycle file through a configuration tree,
 * but only when an external data configuration collection with at least one entry is set;
 * otherwise Create returns a null pipeline and resets the last-created activatables and publishers
 * to null objects. The tree starts at a raw cycle source node. When no configuration uses TFM, a
 * lateral wave node and a C-scan soft-process node may follow. Branches then hang off the last
 * node: one historical buffer branch and cycle branches chosen by frequency (5, 20, 60). Each
 * branch builder is registered in a disposable composite that the returned pipeline composite
 * carries. The data component allocator is set last. The soft ID generator is reset on every
 * Create and shared by the builders that take it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Data;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Id;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.DeveloperSettings;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.Pipeline.Factory.GpuNode;
using Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition.TestProxy;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Utils;
using IActivatable = Minoza.BusinessCore.Utils.IActivatable;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawData;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using InspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;
using Minoza.RAWCycleDataFile.RawCycleFile;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Analysis
{
    /// <summary>
    /// This factory creates the pipeline that re-processes <see cref="RawCycleFile"/>
    /// for readings operation.
    /// </summary>
    internal sealed class AnalysisPipelineFactory : IPipelineAbstractFactory
    {
        #region Internal Constants

        /// <summary>
        /// Passed to AllocatorConfiguration.SetDataComponentAllocator after all branches exist, as
        /// the maximum cycle count per bunch and, on the next line, the buffer count.
        /// </summary>
        internal const int ANALYSIS_CYCLE_MAX_COUNT_IN_BUNCH = 800;
        internal const int ANALYSIS_BUFFER_COUNT = 3;

        #endregion

        #region Private Constants

        /// <summary>
        /// Only one tree key exists; CreateConfigurationTreeDebugName throws for any other value.
        /// </summary>
        private enum TreeId { Main };
        /// <summary>
        /// Lower bound for the soft ID generator, so generated IDs run from 4096 up to
        /// UInt32.MaxValue.
        /// </summary>
        private const ushort MinimumSoftDataId = 4096;

        private const string XMLConfigurationFilePrefix = "ConfigurationTree_AnalysisState_";
        private const string AnalysisPipelineId = "Business analysis data Pipeline";

        /// <summary>
        /// These three values are the only frequencies AddCycleBranches reacts to; a frequency in
        /// the collection that matches none of them gets no cycle branch.
        /// </summary>
        private const uint ReadingsCycleFrequency = 5;
        private const uint MultiContextCycleFrequency = 20;
        private const uint SingleContextCycleFrequency = 60;

        #endregion

        #region Private Members

        /// <summary>
        /// Not readonly because SetDataLayerConfiguration replaces it. When it is null, CreateTree
        /// passes null soft gains and CanAttachSoftProcessConfiguration returns false.
        /// </summary>
        private IDataLayerConfiguration _dataLayerConfiguration;
        private readonly IDataComponent _dataComponent;
        private readonly IContextGroupList _contextGroups;
        private readonly IContextIdConverter _contextIdConverter;

        private readonly IRowIdConverter _rowIdConverter;

        private readonly IIdGenerator<UInt32> _softIdGenerator;

        private readonly IRawCycleSourceStream _sourceStream;

        private readonly IInternalDataFileArea _dataFileArea;

        private readonly Action<IGpuBufferAllocator> _setBusinessTfmAllocator;

        private readonly ConfigurationTreeCollection<TreeId> _configurationTreeCollection;

        /// <summary>
        /// Recreated on every configured Create and handed to the returned pipeline composite.
        /// Dispose only reaches the most recent instance.
        /// </summary>
        private DisposableComposite _additionalDisposableResources;
        private readonly Func<EncoderAxis, UnitType, IDataArea, IDiscreteToRealConverter> _getPatchPositionToDistanceConverter;

        private readonly LateralWave _lateralWave;

        #endregion

        #region Public Properties

        /// <summary>
        /// Analysis always works on every storage type, so the getter is fixed and any attempt to
        /// set a filter throws.
        /// </summary>
        public DataStorageType DataStorageType
        {
            get { return DataStorageType.All; }
            set { throw new NotSupportedException("Cannot change data type filter in analysis file."); }
        }

        public IDataConfigurationCollection ExternalDataConfigurationCollection { get; set; }

        /// <summary>
        /// After a configured Create, the collection holds only the Main tree because it is cleared
        /// before the new tree is swapped in.
        /// </summary>
        public IEnumerable<ConfigurationTree> LastCreatedConfigurationTrees
        {
            get { return _configurationTreeCollection; }
        }

        public IDataClearable LastCreatedDataClearable { get; private set; }

        public IDataPublisher LastCreatedDataPublisher { get; private set; }

        public IActivatable LastCreatedBufferActivatable { get; private set; }

        public IActivatable LastCreatedCycleActivatable { get; private set; }

        public PipelineFlowSwitches PipelineFlowSwitches { get; private set; }

        public GroupOffsetProvider GroupOffsetProvider { get; private set; }


        /// <summary>
        /// The raw cycle file used to create the pipeline.
        /// </summary>
        public IRawCycleFile RawCycleFile
        {
            // Stored in the data file area rather than here, so the source built in CreateTree and
            // every branch builder read the same file.
            get { return _dataFileArea.RawCycleFile; }
            set { _dataFileArea.RawCycleFile = value; }
        }

        public IRawCycleFileDataSource PipelineDataSource { get; private set; }

        public IReadOnlyList<Group> DataLayerGroups { get; private set; }

        public CreationMode Mode => CreationMode.Analysis;

        /// <summary>
        /// Gates Create: a null or empty collection yields a NullDataPipeline, and
        /// ConfigContainsTFM and AddBranches are then never reached.
        /// </summary>
        private bool IsExternalClientConfigured
        {
            get
            {
                return ExternalDataConfigurationCollection != null &&
                       ExternalDataConfigurationCollection.Count > 0;
            }
        }

        /// <summary>
        /// Must be called before Create for the soft gains and the soft-process attachment to take
        /// effect. A later call only affects the next Create.
        /// </summary>
        internal void SetDataLayerConfiguration(IDataLayerConfiguration configuration)
        {
            _dataLayerConfiguration = configuration;
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Six of the arguments are null-checked here. The allocator callback, the converter
        /// function and the lateral wave are stored as given and used only during Create.
        /// </summary>
        public AnalysisPipelineFactory(IDataComponent dataComponent,
            IContextGroupList contextGroups,
            IContextIdConverter contextIdConverter,
            IRowIdConverter rowIdConverter,
            Action<IGpuBufferAllocator> setBusinessAllocator,
            DataStream dataStream,
            IInternalDataFileArea dataFileArea,
            Func<EncoderAxis, UnitType, IDataArea, IDiscreteToRealConverter> getPatchPositionToDistanceConverter,
            LateralWave lateralWave)
        {
            dataComponent.ThrowIfNull("dataComponent");
            contextGroups.ThrowIfNull("contextGroups");
            contextIdConverter.ThrowIfNull("contextIdConverter");
            rowIdConverter.ThrowIfNull("rowIdConverter");
            dataStream.ThrowIfNull("dataStream");
            dataFileArea.ThrowIfNull("dataFileArea");

            _dataComponent = dataComponent;
            _contextGroups = contextGroups;
            _getPatchPositionToDistanceConverter = getPatchPositionToDistanceConverter;
            _contextIdConverter = contextIdConverter;
            _rowIdConverter = rowIdConverter;
            _sourceStream = dataStream.RawCycleSourceStream;
            _dataFileArea = dataFileArea;
            _setBusinessTfmAllocator = setBusinessAllocator;
            _lateralWave = lateralWave;

            _configurationTreeCollection = new ConfigurationTreeCollection<TreeId>();
            // The generator runs from MinimumSoftDataId to UInt32.MaxValue, stepping with the
            // unsigned increment handler. Create resets it each time, so IDs restart for every
            // pipeline.
            _softIdGenerator = new IdGenerator<UInt32>(MinimumSoftDataId,
                UInt32.MaxValue,
                IdGenerator<UInt32>.UintIncrementHandler);

            // Null objects let callers read these properties before any Create without null
            // checks.
            LastCreatedDataClearable = NullDataClearable.Instance;
            LastCreatedDataPublisher = NullDataPublisher.Instance;
            LastCreatedBufferActivatable = new NullActivatable();
            LastCreatedCycleActivatable = new NullActivatable();

            // Computed from the current context groups; UpdateFactory repeats this when the groups
            // change.
            DataLayerGroups = FactoryUtilities.CreateDataLayerGroups(_contextGroups);
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// The null-conditional guards the case where no configured Create has run yet.
        /// </summary>
        public void Dispose()
        {
            _additionalDisposableResources?.Dispose();
        }

        public IPipeline Create(IList<IWritableDataDestination> createdOutputs)
        {
            createdOutputs.ThrowIfNull("createdOutputs");

            // Must run before CreateTree, which reads DeveloperSettingsFile.CurrentSettings to
            // decide whether to wrap the source in the acquisition proxy.
            DeveloperSettingsFile.LoadCurrent();
            // Restarting IDs here means each new pipeline's builders get IDs from 4096 again, not
            // from where the previous pipeline stopped.
            _softIdGenerator.Reset();

            if (IsExternalClientConfigured)
            {
                _additionalDisposableResources = new DisposableComposite();

                // lastNode is the deepest node of the linear part of the tree: the soft-process
                // node, the lateral wave node, or the source node. softProcessConfig is null when
                // TFM is present.
                ConfigurationTree tree = CreateTree(out var lastNode, out var softProcessConfig);

                PipelineFlowSwitches = new PipelineFlowSwitches();
                // Attaching registers the soft gains with the data layer and exposes the
                // configuration to the branch builders through the flow switches passed to
                // AddBranches.
                if (CanAttachSoftProcessConfiguration(softProcessConfig))
                {
                    _dataLayerConfiguration.AttachSoftProcessConfiguration(softProcessConfig, _contextIdConverter);
                    PipelineFlowSwitches.SoftProcessConfiguration = softProcessConfig;
                }

                // The old tree is cleared before the swap so that only the newly built Main tree
                // is logged and turned into a pipeline.
                _configurationTreeCollection.ClearAll();
                _configurationTreeCollection.Swap(TreeId.Main, tree);

                GroupOffsetProvider = new GroupOffsetProvider(_contextGroups, _getPatchPositionToDistanceConverter);

                // Must precede CreatePipelineComposite, because the branches are attached to nodes
                // of the tree that the composite is built from. It also needs
                // _additionalDisposableResources, created above.
                AddBranches(lastNode, createdOutputs, out var bufferActivatables, out var cycleActivatables, PipelineFlowSwitches);

                LastCreatedBufferActivatable = bufferActivatables;
                LastCreatedCycleActivatable = cycleActivatables;

                PipelineComposite pipelineComposite = _configurationTreeCollection.CreatePipelineComposite(TreeId.Main,
                    _dataComponent, CreateConfigurationTreeDebugName, Mode);
                // The XML dump of the trees is written only when diagnostic logging is on, so it
                // costs nothing otherwise.
                if (DiagnosticSingleton.Instance.Logger.IsEnabled)
                {
                    ConfigurationTreeXmlSerializer.LogTrees(XMLConfigurationFilePrefix, LastCreatedConfigurationTrees);
                }
                // The pipeline composite now carries every branch builder registered by
                // BuildBranch.
                pipelineComposite.AdditionalDisposableResources = _additionalDisposableResources;

                return pipelineComposite;
            }

            // Unconfigured path: these are reset so no activatable from an earlier pipeline stays
            // reachable after a null pipeline is returned.
            LastCreatedDataClearable = NullDataClearable.Instance;
            LastCreatedDataPublisher = NullDataPublisher.Instance;
            LastCreatedBufferActivatable = new NullActivatable();
            LastCreatedCycleActivatable = new NullActivatable();

            return new NullDataPipeline();
        }

        public void UpdateFactory()
        {
            DataLayerGroups = FactoryUtilities.CreateDataLayerGroups(_contextGroups);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Builds the linear head of the tree. PipelineDataSource keeps the unwrapped file source
        /// even when the tree uses the proxy wrapper.
        /// </summary>
        private ConfigurationTree CreateTree(out ConfigurationNode lastNode,
            out CscanSoftProcessConfiguration softProcessConfig)
        {
            PipelineDataSource = new RawCycleFileDataSource(RawCycleFile);
            IRawCycleFileDataSource source = PipelineDataSource;

            var rawCycleSettings = DeveloperSettingsFile.CurrentSettings.PipelineFactorySettings;
            if (rawCycleSettings.UseAcquisitionProxy)
            {
                source = new RawCycleDataSourceProxy(source);
            }

            ConfigurationTree tree = new ConfigurationTree(new RawCycleDataSourceConfiguration(source))
            {
                DebugName = AnalysisPipelineId
            };

            // Connects the data file area to the raw cycle stream passed to the constructor.
            _dataFileArea.SetDataSource(_sourceStream);

            lastNode = tree.SourceNode;

            // With TFM present, neither the lateral wave node nor the soft-process node is added:
            // lastNode stays the source node and softProcessConfig is null, so nothing is attached
            // in Create.
            if (!ConfigContainsTFM())
            {
                // When added, the lateral wave node sits directly after the source, and the
                // soft-process node below it is chained onto it.
                if (CanAddLateralWaveProcessNode())
                {
                    var lateralWaveConfiguration = new LateralWaveConfiguration(_lateralWave.LateralWaveSharedResources);
                    lastNode = tree.AddNode(lateralWaveConfiguration);
                }

                // A null data layer configuration gives null initial soft gains instead of
                // throwing.
                var cstartSoftGains = _dataLayerConfiguration?.AScan.GetInitialSoftGainsDefinitions(_contextIdConverter);
                softProcessConfig = new CscanSoftProcessConfiguration(cstartSoftGains, RawCycleFile, DebugOptions.FileOptionDisableSave);
                // The soft-process node is chained under whatever lastNode is, so the branches
                // added later receive soft-processed data.
                lastNode = lastNode.Add(softProcessConfig);
            }
            else
                softProcessConfig = null;

            return tree;
        }

        /// <summary>
        /// True as soon as any phased-array group is a conventional group whose inspection
        /// technique is pitch-catch. Groups of another type count as false, and no groups give
        /// false.
        /// </summary>
        private bool CanAddLateralWaveProcessNode()
        {
            return _contextGroups.GetByGroupTechnology(Technology.PhasedArrayUltrasound)
                .Any(group =>
                {
                    if (!(group is IPhasedArrayConventionalContextGroup phasedArrayConventionnalContextGroup))
                    {
                        return false;
                    }

                    return phasedArrayConventionnalContextGroup.InspectionTechnique.Value == InspectionTechnique.PitchCatch;
                });
        }

        /// <summary>
        /// Stops at the first configuration reporting TFM. Only called after
        /// IsExternalClientConfigured has confirmed the collection is non-null.
        /// </summary>
        private bool ConfigContainsTFM()
        {
            foreach (var dataConfiguration in ExternalDataConfigurationCollection)
            {
                if (dataConfiguration.IsTFMPresent())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Both a soft-process configuration (absent when TFM is present) and a data layer
        /// configuration are needed to attach.
        /// </summary>
        private bool CanAttachSoftProcessConfiguration(CscanSoftProcessConfiguration softProcessConfig)
        {
            return softProcessConfig != null && _dataLayerConfiguration != null;
        }

        /// <summary>
        /// Validation runs before any branch is built. Buffer branches are added before cycle
        /// branches. The allocator is set last, once every branch has been registered.
        /// </summary>
        private void AddBranches(ConfigurationNode sourceConfigurationNode,
            IList<IWritableDataDestination> createdOutputs,
            out IActivatable bufferActivatables,
            out IActivatable cycleActivatables,
            PipelineFlowSwitches pipelineFlowSwitches)
        {
            ExternalDataConfigurationCollection.ValidateDataConfigurationWithGroupConfigurations(_contextGroups);

            bufferActivatables = GetActivatableBufferBranches(sourceConfigurationNode, createdOutputs, pipelineFlowSwitches);
            cycleActivatables = AddCycleBranches(sourceConfigurationNode, createdOutputs, pipelineFlowSwitches);

            AllocatorConfiguration.SetDataComponentAllocator(ExternalDataConfigurationCollection, _dataComponent,
                DataLayerGroups, ANALYSIS_CYCLE_MAX_COUNT_IN_BUNCH, ANALYSIS_BUFFER_COUNT, _setBusinessTfmAllocator);
        }

        /// <summary>
        /// The composite stays empty when CreateHistoricalBranches adds nothing. A NullActivatable
        /// is returned only when no configuration matches the historical builder's IsBranchNeeded.
        /// </summary>
        private IActivatable GetActivatableBufferBranches(ConfigurationNode sourceConfigurationNode,
            IList<IWritableDataDestination> createdOutputs,
            PipelineFlowSwitches pipelineFlowSwitches)
        {
            var activatables = new ActivatableComposite("");

            var dataConfiguration = GetBufferDataConfigurations();

            if (dataConfiguration == null)
            {
                return new NullActivatable();
            }

            CreateHistoricalBranches(sourceConfigurationNode, createdOutputs, dataConfiguration, activatables, pipelineFlowSwitches);

            return activatables;
        }

        /// <summary>
        /// A GPU setting on the first TFM scan configuration, or on the first phased-array
        /// configuration, means no CPU historical branch is built and the composite stays empty.
        /// </summary>
        private void CreateHistoricalBranches(ConfigurationNode sourceConfigurationNode,
            IList<IWritableDataDestination> createdOutputs,
            DataConfiguration dataConfiguration,
            ActivatableComposite activatables,
            PipelineFlowSwitches pipelineFlowSwitches)
        {
            if (dataConfiguration.IsTFMPresent() && dataConfiguration.TotalFocusingMethodScanConfigurations().First().Gpu != null)
            {
                return;
            }

            if (dataConfiguration.IsPaPresent() && dataConfiguration.PhaseArrayConfigurations().First().Gpu != null)
            {
                return;
            }

            CreateBScanHistoricalBranch(sourceConfigurationNode, createdOutputs, dataConfiguration, activatables, pipelineFlowSwitches);
        }

        /// <summary>
        /// Three cases: B-scan without the new C-scan builds from the B-scan sub-configuration.
        /// B-scan with the new C-scan, or the new C-scan alone, builds from the whole
        /// configuration. Otherwise nothing is added.
        /// </summary>
        private void CreateBScanHistoricalBranch(ConfigurationNode sourceConfigurationNode,
            IList<IWritableDataDestination> createdOutputs,
            DataConfiguration dataConfiguration,
            ActivatableComposite activatables,
            PipelineFlowSwitches pipelineFlowSwitches)
        {
            if (dataConfiguration.IsBScanPresent() && !FactoryUtilities.IsNewCscanPresent(dataConfiguration))
            {
                activatables.Add(BuildBranch(sourceConfigurationNode, dataConfiguration.GetBScanConfiguration(), createdOutputs,
               CreateBufferBranch(PipelineFlowSwitches.BranchDataType.BScan), pipelineFlowSwitches));
            }
            else if (dataConfiguration.IsBScanPresent() && FactoryUtilities.IsNewCscanPresent(dataConfiguration))
            {
                activatables.Add(BuildBranch(sourceConfigurationNode, dataConfiguration, createdOutputs,
              CreateBufferBranch(PipelineFlowSwitches.BranchDataType.BScan), pipelineFlowSwitches));
            }
            else if (FactoryUtilities.IsNewCscanPresent(dataConfiguration))
            {
                activatables.Add(BuildBranch(sourceConfigurationNode, dataConfiguration, createdOutputs,
              CreateBufferBranch(PipelineFlowSwitches.BranchDataType.BScan), pipelineFlowSwitches));
            }
        }

        /// <summary>
        /// Each call creates a new builder. All of them share the factory's soft ID generator, so
        /// their IDs never overlap within one pipeline.
        /// </summary>
        private BusinessAnalysisHistoricalBranchBuilder CreateBufferBranch(PipelineFlowSwitches.BranchDataType branchDataType)
        {
            return new BusinessAnalysisHistoricalBranchBuilder(_contextGroups, _dataFileArea, RawCycleFile,
                _contextIdConverter, _rowIdConverter, branchDataType, _softIdGenerator, DataLayerGroups);
        }

        /// <summary>
        /// Returns the configuration that the collection matches with the historical builder's
        /// IsBranchNeeded predicate, or null, which the caller treats as no buffer branch.
        /// </summary>
        private DataConfiguration GetBufferDataConfigurations()
        {
            return ExternalDataConfigurationCollection.
                FindMatchingConfiguration(BusinessAnalysisHistoricalBranchBuilder.IsBranchNeeded);
        }

        /// <summary>
        /// One branch at most per frequency entry. For example, a collection holding frequencies 5
        /// and 60 yields a readings branch and a single-context branch, each only if its
        /// IsBranchNeeded accepts the configuration.
        /// </summary>
        private IActivatable AddCycleBranches(ConfigurationNode sourceConfigurationNode,
            IList<IWritableDataDestination> createdOutputs, PipelineFlowSwitches pipelineFlowSwitches)
        {
            var activatables = new ActivatableComposite("");

            foreach (UInt32 frequency in ExternalDataConfigurationCollection.GetFrequencies())
            {
                DataConfiguration dataConfiguration = ExternalDataConfigurationCollection[frequency];

                switch (frequency)
                {
                    case MultiContextCycleFrequency:
                        if (BusinessAnalysisMultiContextCycleBranchBuilder.IsBranchNeeded(dataConfiguration))
                        {
                            var multiContextAnalysisBranchBuilder = new BusinessAnalysisMultiContextCycleBranchBuilder(_contextGroups,
                                _dataFileArea, RawCycleFile, _contextIdConverter, DataLayerGroups);
                            activatables.Add(BuildBranch(sourceConfigurationNode, dataConfiguration,
                                createdOutputs, multiContextAnalysisBranchBuilder, pipelineFlowSwitches));
                        }
                        break;
                    case SingleContextCycleFrequency:
                        if (BusinessAnalysisSingleContextCycleBranchBuilder.IsBranchNeeded(dataConfiguration))
                        {
                            var rectifiedAnalysisBranchBuilder = new BusinessAnalysisSingleContextCycleBranchBuilder(_contextGroups,
                                _dataFileArea, RawCycleFile, _contextIdConverter, DataLayerGroups);
                            activatables.Add(BuildBranch(sourceConfigurationNode, dataConfiguration,
                                createdOutputs, rectifiedAnalysisBranchBuilder, pipelineFlowSwitches));
                        }
                        break;
                    case ReadingsCycleFrequency:
                        if (BusinessAnalysisReadingsCycleBranchBuilder.IsBranchNeeded(dataConfiguration))
                        {
                            var readingsBranchBuilder = new BusinessAnalysisReadingsCycleBranchBuilder(_contextGroups,
                                _dataFileArea, RawCycleFile, _contextIdConverter, _rowIdConverter,
                                _softIdGenerator, DataLayerGroups);
                            activatables.Add(BuildBranch(sourceConfigurationNode, dataConfiguration, createdOutputs,
                                readingsBranchBuilder, pipelineFlowSwitches));

                            // The minimum-thickness branch is considered only when the readings
                            // branch was built. Its returned activatables are not added to this
                            // composite, though BuildBranch still registers its builder for
                            // disposal.
                            if (BusinessMinimumThicknessReadingsBranchBuilder.IsBranchNeeded(dataConfiguration))
                            {
                                BuildMinimumThicknessReadingsBranch(sourceConfigurationNode, createdOutputs, pipelineFlowSwitches, dataConfiguration);
                            }
                        }
                        break;
                }
            }

            return activatables;
        }

        private void BuildMinimumThicknessReadingsBranch(ConfigurationNode sourceConfigurationNode, IList<IWritableDataDestination> createdOutputs, PipelineFlowSwitches pipelineFlowSwitches, DataConfiguration dataConfiguration)
        {
            var minimumThicknessReadingsBranchBuilder = new BusinessMinimumThicknessReadingsBranchBuilder(_contextGroups,
             _dataFileArea, RawCycleFile, _contextIdConverter, _softIdGenerator, DataLayerGroups);
            BuildBranch(sourceConfigurationNode, dataConfiguration, createdOutputs, minimumThicknessReadingsBranchBuilder, pipelineFlowSwitches);
        }

        /// <summary>
        /// Passed to CreatePipelineComposite to name trees. Only TreeId.Main has a name; any other
        /// id throws.
        /// </summary>
        private static String CreateConfigurationTreeDebugName(TreeId id)
        {
            switch (id)
            {
                case TreeId.Main:
                    return "Main analysis tree";
                default:
                    throw new NotImplementedException("Add tree ID to name formating here");
            }
        }

        /// <summary>
        /// Attaches every node the builder produces directly under the given source node, so
        /// branches run side by side. Registers the builder for disposal, which needs
        /// _additionalDisposableResources to have been created by Create first.
        /// </summary>
        private IActivatable BuildBranch(ConfigurationNode sourceConfigurationNode,
            DataConfiguration dataConfiguration,
            IList<IWritableDataDestination> createdOutputs,
            BusinessAnalysisBranchBuilderBase branchBuilder,
            PipelineFlowSwitches pipelineFlowSwitches)
        {
            foreach (var configurationNode in branchBuilder.CreateBranch(dataConfiguration, createdOutputs, pipelineFlowSwitches))
            {
                sourceConfigurationNode.Add(configurationNode);
            }

            _additionalDisposableResources.Add(branchBuilder);

            return branchBuilder.ActivatableBranches;
        }

        #endregion
    }
}
