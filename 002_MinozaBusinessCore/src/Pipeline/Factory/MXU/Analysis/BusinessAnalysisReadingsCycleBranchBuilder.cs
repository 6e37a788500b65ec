/*
 * Builds low-speed readings branches for analysis, one filter chain per context group. It also
 * records the output parameters each group needs, so cycle outputs can be set up from them later.
 * Each of the two chain-creation overrides, one for phased-array/conventional groups and one for
 * total focusing method groups, adds a type filter and an id filter, plus C-scan or box gate
 * production when configured. Each then appends one BusinessLayerInfo to _businessLayerInfos.
 * AddCycleOutputs merges those entries into a single output initialization, so it must run after
 * at least one chain was created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Id;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Pipeline.Factory.Outputs;
using Minoza.DataComponent;
using static Minoza.DataComponent.PipelineConnectionQueueConfiguration;
using Minoza.DataComponent.RawData;
using WinUtil.Net.Linq;
using Group = Minoza.DataComponent.RawData.Group;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Analysis
{
    internal class BusinessAnalysisReadingsCycleBranchBuilder : BusinessAnalysisBranchBuilderBase
    {
        #region Types

        /// <summary>
        /// Output parameters gathered for one context group; a property stays null when the group
        /// has no data of that kind, and AddCycleOutputs skips null properties.
        /// </summary>
        private class BusinessLayerInfo
        {
            public List<EncoderDataOutput.ConstructorParameters> EncoderConstructorParameters { get; set; }
            public SingleContextCScanOutput.ConstructorParameters SingleContextCScanConstructorParameters { get; set; }
            public SingleContextAScanOutput.ConstructorParameters SingleContextAScanConstructorParameters { get; set; }
        }

        #endregion

        #region Constants

        /// <summary>
        /// Added to the data-component id of a total focusing method group's first context to get
        /// the C-scan destination id; for example, a first context mapped to 3 gives 20003.
        /// </summary>
        public const uint TotalFocusingMethodMaximumAmplitudeIdOffset = 20000u;
        private const PipelineFlowSwitches.BranchDataType _branchDataType = PipelineFlowSwitches.BranchDataType.Readings;

        #endregion

        #region Variables

        /// <summary>
        /// Grows by one entry per chain-creation call, in call order, and is read by
        /// AddCycleOutputs.
        /// </summary>
        private readonly List<BusinessLayerInfo> _businessLayerInfos;
        /// <summary>
        /// Used only by total focusing method C-scan outputs; phased-array C-scan outputs get a
        /// null row converter.
        /// </summary>
        private readonly IRowIdConverter _rowIdConverter;

        #endregion

        #region Properties

        /// <summary>
        /// Same value as the AcquisitionRate given to every encoder output built below.
        /// </summary>
        protected override uint Frequency => 5u;

        #endregion

        #region Constructors

        /// <exception cref="ArgumentNullException">A parameter is null.</exception>
        public BusinessAnalysisReadingsCycleBranchBuilder(IContextGroupList contextGroups,
            IDataArea dataArea,
            IRawCycleFile sourceFile,
            IContextIdConverter contextIdConverter,
            IRowIdConverter rowIdConverter,
            IIdGenerator<uint> softIdGenerator,
            IReadOnlyList<Group> dataLayerGroups)
            : base(contextGroups,
                dataArea,
                sourceFile,
                contextIdConverter,
                nameof(BusinessAnalysisReadingsCycleBranchBuilder),
                softIdGenerator,
                dataLayerGroups)
        {
            // The row converter is checked here because, unlike the other arguments, it is not
            // passed on to the base constructor.
            rowIdConverter.ThrowIfNull(nameof(rowIdConverter));

            this._rowIdConverter = rowIdConverter;
            this._businessLayerInfos = new List<BusinessLayerInfo>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Needs a cycle handler plus either at least one C-scan configuration or a valid encoder
        /// configuration; with no cycle handler the result is false whatever else is set.
        /// </summary>
        public static bool IsBranchNeeded(DataConfiguration dataConfiguration)
        {
            bool containsCycleHandler = dataConfiguration.CycleHandler != null;

            bool containsCscan = dataConfiguration.SingleContextCScanDatas != null &&
                                 dataConfiguration.SingleContextCScanDatas.Count > 0;

            bool containsEncoders = dataConfiguration.EncoderConfiguration?.IsValid() == true;

            return containsCycleHandler && (containsCscan || containsEncoders);
        }

        private static bool IsConfigurationValid(ByGroupConfigurations configuration)
        {
            bool containsCscans = ContainsCscans(configuration);

            return containsCscans;
        }

        /// <summary>
        /// A null list gives false through the ?? default and the negation, and an empty list gives
        /// false through IsNullOrEmpty.
        /// </summary>
        private static bool ContainsCscans(ByGroupConfigurations configuration)
        {
            return !(configuration.SingleContextCScanDatas?.IsNullOrEmpty() ?? true) &&
                   configuration.SingleContextCScanDatas.Count > 0;
        }

        /// <summary>
        /// The per-group test looks only at C-scan configurations, while the configuration-wide
        /// test also accepts valid encoders.
        /// </summary>
        protected override bool IsBranchNeeded(ByGroupConfigurations byGroupConfiguration)
        {
            return IsConfigurationValid(byGroupConfiguration);
        }

        protected override bool GetIsBranchNeeded(DataConfiguration dataConfiguration)
        {
            return IsBranchNeeded(dataConfiguration);
        }

        protected override bool GetIsCycleBranchNeeded(DataConfiguration dataConfiguration)
        {
            return GetIsBranchNeeded(dataConfiguration);
        }

        /// <summary>
        /// Historical branches are never requested from this builder.
        /// </summary>
        protected override bool IsHistoricalBranchNeeded(DataConfiguration dataConfiguration)
        {
            return false;
        }

        /// <summary>
        /// Takes at most one C-scan and the first A-scan configuration, chains a low-speed type
        /// filter, then for C-scan an id filter, C-scan production and a second type filter, and
        /// records the group's output parameters before returning both ends from Build.
        /// </summary>
        protected override Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupDataLayerChain(ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup,
            out PipelineFlowSwitches.BranchDataType branchDataType)
        {
            branchDataType = _branchDataType;
            ConfigurationTreeNodeChainer configurationNodeBuilder = new ConfigurationTreeNodeChainer();

            IReadOnlyList<SingleContextCScanDataConfiguration> cScanConfigurations = byGroupConfigurations.SingleContextCScanDatas;
            SingleContextCScanDataConfiguration cScanConfiguration = null;
            if (cScanConfigurations != null)
            {
                // Two or more C-scan configurations throw; zero or one are accepted.
                if (cScanConfigurations.Count > 1) throw new NotSupportedException("Multiple 5Hz configurations for same group is not supported.");
                cScanConfiguration = cScanConfigurations.FirstOrDefault();
            }

            IReadOnlyList<SingleContextAScanConfiguration> aScanConfigurations = byGroupConfigurations.SingleContextAScans;
            SingleContextAScanConfiguration aScanConfiguration = null;
            if (aScanConfigurations != null)
            {
                // Any A-scan configuration after the first is ignored.
                aScanConfiguration = aScanConfigurations.FirstOrDefault();
            }

            bool containsCScan = (cScanConfiguration != null);
            bool containsAScan = (aScanConfiguration != null);
            bool containsEncoder = encoderConfiguration.IsValid();

            // A group with A-scan data but neither C-scan nor valid encoders is rejected here.
            if (!containsCScan && !containsEncoder)
            {
                throw new ArgumentException("Reading configuration get no cscan and no encoders.");
            }

            // Keep requested data types for reading readings
            var typesToKeep = new ConfigurationTreeNodeChainer.DataTypesToKeep()
            {
                AScan = containsAScan,
                CScanPoint = containsCScan,
                Encoders = containsEncoder,
            };

            // Forward encoders, COMED or low speed cscan
            configurationNodeBuilder.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.LowSpeed, typesToKeep);

            if (containsCScan)
            {
                var cscanSourceContext = cScanConfiguration.Source.Context;
                // Any other source type throws before any id filter is chained.
                if (cscanSourceContext.Type != SourceContextConfiguration.SourceType.Normal)
                {
                    throw new NotSupportedException("Only normal context source is supported in analysis.");
                }

                configurationNodeBuilder.ChainIdFilter(cscanSourceContext, phasedArrayConventionalContextGroup, ContextIdConverter);

                // Transform A-Scan data to C-Scan point on low speed to speed Readings
                configurationNodeBuilder.ChainCScanDataProduction(cScanConfiguration);

                // Forward C-Scan Data
                typesToKeep.CScanData = true;
                // After production the chain forwards computed C-scan data, not C-scan points, so
                // the second filter swaps the two flags.
                typesToKeep.CScanPoint = false;
                configurationNodeBuilder.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.LowSpeed, typesToKeep);
            }
            else if (containsAScan)
            {
                var ascanSourceContext = aScanConfiguration.Source.Context;

                // Reached only without C-scan; when both exist, the id filter uses the C-scan
                // source context.
                configurationNodeBuilder.ChainIdFilter(ascanSourceContext, phasedArrayConventionalContextGroup, ContextIdConverter);
            }

            Tuple<ConfigurationNode, ConfigurationNode> ret = configurationNodeBuilder.Build();

            ConfigurationNode dataLayerChain = ret.Item2;

            BusinessLayerInfo businessLayerInfo = new BusinessLayerInfo();
            if (containsCScan)
            {
                Tuple<uint, uint> dataLayerContextIdRange = GetDataLayerContextIdRange(phasedArrayConventionalContextGroup);
                // The valid id range is the group's data-layer context id range, unlike the
                // single-id range used for total focusing method groups.
                businessLayerInfo.SingleContextCScanConstructorParameters = new SingleContextCScanOutput.ConstructorParameters()
                {
                    Configurations = cScanConfiguration.Configurations,
                    ContextIdConverter = ContextIdConverter,
                    RowIdConverter = null,
                    ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
                    DataLayerValidIdRange = dataLayerContextIdRange,
                    GroupDataID = cScanConfiguration.GroupDataID,
                };
            }
            if (containsAScan)
            {
                Tuple<uint, uint> dataLayerContextIdRange = GetDataLayerContextIdRange(phasedArrayConventionalContextGroup);
                // Maps a data-component id back to the context id through the shared converter.
                businessLayerInfo.SingleContextAScanConstructorParameters = new SingleContextAScanOutput.ConstructorParameters()
                {
                    DestinationIdToContextId = index => this.ContextIdConverter.FromDataComponent(index).ContextId,
                    UltrasoundPositionCorrectionLevel = aScanConfiguration.PositionCorrectionLevel,
                    ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
                    DataLayerValidIdRange = dataLayerContextIdRange,
                    GroupDataID = aScanConfiguration.GroupDataID,
                    IsAscanReadingAnalysis = true
                };
            }
            if (containsEncoder)
            {
                // Inspection encoders are added before EncoderIdentifiers is read, so they get
                // output parameters as well.
                encoderConfiguration.AddInspectionEncoders();
                int index = 0;

                // ToList runs the projection once, so the captured counter gives 0, 1, 2 to three
                // identifiers in order, and each call starts again at 0.
                businessLayerInfo.EncoderConstructorParameters = encoderConfiguration.EncoderIdentifiers
                    .Select(identifier => new EncoderDataOutput.ConstructorParameters()
                {
                    DataComponentIndex = index++,
                    Identifier = identifier,
                    DataArea = encoderConfiguration.DataArea,
                    AcquisitionRate = 5,
                    Encoding = encoderConfiguration.Encoding,
                    ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
                   }).ToList();
            }
            // An entry is added even when only encoders are present.
            this._businessLayerInfos.Add(businessLayerInfo);

            return Tuple.Create(ret.Item1, dataLayerChain);
        }

        /// <summary>
        /// Like the phased-array version, but A-scan passes only to feed C-scan or box gate
        /// production, and the output writes to one computed destination id.
        /// </summary>
        protected override Tuple<ConfigurationNode, ConfigurationNode> CreateTotalFocusingMethodGroupDataLayerChain(ByGroupConfigurations byGroupConfigurations,
            EncoderConfiguration encoderConfiguration,
            TotalFocusingMethodContextGroup totalFocusingMethodContextGroup,
            BoxGateDataConfiguration boxGateConfiguration,
            out PipelineFlowSwitches.BranchDataType branchDataType)
        {
            branchDataType = _branchDataType;
            ConfigurationTreeNodeChainer configurationNodeBuilder = new ConfigurationTreeNodeChainer();

            IReadOnlyList<SingleContextCScanDataConfiguration> cScanConfigurations = byGroupConfigurations.SingleContextCScanDatas;
            if (cScanConfigurations != null && cScanConfigurations.Count > 1)
            {
                throw new NotSupportedException("Multiple 5Hz configurations for same group is not supported.");
            }
            SingleContextCScanDataConfiguration cScanConfiguration = cScanConfigurations?.FirstOrDefault();
            bool containsCScan = (cScanConfiguration != null);
            // A box gate counts only when its configuration exists and has at least one entry.
            bool containsBoxGate = boxGateConfiguration != null &&
                                   boxGateConfiguration.Configurations.Any();

            bool containsEncoder = encoderConfiguration.IsValid();

            // A box gate alone does not pass this check; C-scan or valid encoders are still
            // required.
            if (!containsCScan && !containsEncoder)
            {
                throw new ArgumentException("Reading configuration get no cscan and no encoders.");
            }

            // Keep requested data types for reading readings
            var typesToKeep = new ConfigurationTreeNodeChainer.DataTypesToKeep()
            {
                AScan = containsCScan || containsBoxGate,
                Encoders = containsEncoder,
            };

            // Forward encoders, COMED or low speed cscan
            configurationNodeBuilder.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.LowSpeed, typesToKeep);

            // uint.MaxValue marks that no destination id has been assigned yet;
            // AddBoxGateConfiguration tests for it.
            uint destinationContextId = uint.MaxValue;

            if (containsCScan || containsBoxGate)
            {
                // The id filter covers the whole group, since both productions read its A-scans.
                configurationNodeBuilder.ChainIdFilter(totalFocusingMethodContextGroup, ContextIdConverter);
            }

            if (containsCScan)
            {
                // Only the group's first context is converted; for example, data-component id 7
                // gives destination 20007.
                destinationContextId = ContextIdConverter.ToDataComponent(totalFocusingMethodContextGroup, totalFocusingMethodContextGroup.Contexts.First().ID) + TotalFocusingMethodMaximumAmplitudeIdOffset;
                // Transform A-Scan data to C-Scan point on low speed to speed Readings
                configurationNodeBuilder.ChainCScanDataProductionForTotalFocusingMethodGroup(cScanConfiguration,
                    destinationContextId,
                    TotalFocusingMethodMaximumAmplitudeIdOffset,
                    totalFocusingMethodContextGroup.ComputationZone);
            }

            // Passed by ref so the box gate reuses the C-scan destination id, or sets a new one
            // that the output range below then uses.
            AddBoxGateConfiguration(totalFocusingMethodContextGroup, boxGateConfiguration, ref destinationContextId, configurationNodeBuilder);

            if (containsCScan || containsBoxGate)
            {
                // Raw A-scans were only needed as production input, so after production only
                // C-scan data and encoders move on.
                typesToKeep.AScan = false;

                typesToKeep.CScanData = true;

                configurationNodeBuilder.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.LowSpeed, typesToKeep);
            }

            Tuple<ConfigurationNode, ConfigurationNode> ret = configurationNodeBuilder.Build();

            ConfigurationNode dataLayerChain = ret.Item2;

            BusinessLayerInfo businessLayerInfo = new BusinessLayerInfo();
            if (containsCScan || containsBoxGate)
            {
                // The range has one id at both ends, the destination the productions write to.
                Tuple<uint, uint> dataLayerContextIdRange = Tuple.Create(destinationContextId, destinationContextId);
                // The C-scan group data id wins when both C-scan and box gate exist.
                int groupDataId = containsCScan ? cScanConfiguration.GroupDataID : boxGateConfiguration.GroupDataID;

                // cScanConfiguration is null here when only a box gate is configured.
                IReadOnlyDictionary<CScanDataIdentifier, DataSelection> mergeReadingsDictionary =
                    FactoryUtilities.MergeReadingsDictionary(cScanConfiguration, boxGateConfiguration);
                businessLayerInfo.SingleContextCScanConstructorParameters = new SingleContextCScanOutput.ConstructorParameters()
                {
                    Configurations = mergeReadingsDictionary,
                    ContextIdConverter = ContextIdConverter,
                    RowIdConverter = this._rowIdConverter,
                    ObservablePipelineConfiguration = totalFocusingMethodContextGroup,
                    ContextTracker = null,
                    DataLayerValidIdRange = dataLayerContextIdRange,
                    GroupDataID = groupDataId,
                };
            }
            if (containsEncoder)
            {
                encoderConfiguration.AddInspectionEncoders();
                int index = 0;

                businessLayerInfo.EncoderConstructorParameters = encoderConfiguration.EncoderIdentifiers
                    .Select(identifier => new EncoderDataOutput.ConstructorParameters()
                    {
                        DataComponentIndex = index++,
                        Identifier = identifier,
                        DataArea = encoderConfiguration.DataArea,
                        AcquisitionRate = 5,
                        Encoding = encoderConfiguration.Encoding,
                        ObservablePipelineConfiguration = totalFocusingMethodContextGroup,
                    }).ToList();
            }
            this._businessLayerInfos.Add(businessLayerInfo);

            return Tuple.Create(ret.Item1, dataLayerChain);
        }

        /// <summary>
        /// Chains box gate production when the configuration has entries, assigning a soft id as
        /// destination if C-scan production did not set one.
        /// </summary>
        private void AddBoxGateConfiguration(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup, BoxGateDataConfiguration boxGateConfiguration, ref uint destinationContextId,
            ConfigurationTreeNodeChainer dataLayerNodeChainer)
        {
            // A null configuration or one with no entries leaves the chain and
            // destinationContextId unchanged.
            if (!(boxGateConfiguration?.Configurations.Any() ?? false))
            {
                return;
            }

            if (destinationContextId == uint.MaxValue)
            {
                // Reached only when there is no C-scan, so the box gate gets its own destination
                // id.
                destinationContextId = SoftIdGenerator.GetNext();
            }

            // Offset 0 is passed here, where C-scan production gets
            // TotalFocusingMethodMaximumAmplitudeIdOffset.
            dataLayerNodeChainer.ChainBoxGateDataProductionForTotalFocusingMethodGroup(boxGateConfiguration,
                destinationContextId,
                0,
                totalFocusingMethodContextGroup.ComputationZone,
                20004    // Magic value to ensure create box gate to be atop of cscan
            );
        }

        /// <summary>
        /// Merges every recorded group's parameters into one InitializeOutput call; the empty-state
        /// check comes first, so a null argument with no recorded groups gives
        /// InvalidOperationException.
        /// </summary>
        protected override void AddCycleOutputs(BusinessCycleOutputs businessCycleOutputs)
        {
            if (this._businessLayerInfos.Count == 0)
            {
                throw new InvalidOperationException("Must create post-fifo first.");
            }
            businessCycleOutputs.ThrowIfNull(nameof(businessCycleOutputs));

            var encoderConstructorParameters = new List<EncoderDataOutput.ConstructorParameters>();
            var cscanOutputs = new List<SingleContextCScanOutput.ConstructorParameters>();
            var ascanOutputs = new List<SingleContextAScanOutput.ConstructorParameters>();

            // Order follows chain creation, and each group's encoder parameters are added in their
            // own order.
            foreach (BusinessLayerInfo info in this._businessLayerInfos)
            {
                if (info.SingleContextAScanConstructorParameters != null)
                {
                    ascanOutputs.Add(info.SingleContextAScanConstructorParameters);
                }
                if (info.SingleContextCScanConstructorParameters != null)
                {
                    cscanOutputs.Add(info.SingleContextCScanConstructorParameters);
                }
                if (info.EncoderConstructorParameters != null)
                {
                    foreach (EncoderDataOutput.ConstructorParameters encoder in info.EncoderConstructorParameters)
                    {
                        encoderConstructorParameters.Add(encoder);
                    }
                }           
            }

            // The encoder position flag comes from the base class.
            businessCycleOutputs.InitializeOutput(cscanOutputs, ascanOutputs, encoderConstructorParameters, UseDataComponentPatchPositionForEncoderReadings);
        }

        #endregion
    }
}
