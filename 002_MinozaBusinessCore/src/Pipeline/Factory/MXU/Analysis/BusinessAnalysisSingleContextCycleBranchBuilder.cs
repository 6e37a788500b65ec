/*
 * Builds the analysis branch that narrows a phased-array group's data to one context's A-scans and
 * optionally adds C-scan data production. It prepares A-scan, C-scan and gate synchronization
 * outputs and reports a frequency of 60 to the base builder. The static check requires a cycle
 * handler and at least one single-context A-scan configuration, and the per-group check requires
 * at least one such A-scan. Each phased-array chain call appends one layer info to a shared list,
 * and AddCycleOutputs later turns the whole list into output parameters, so chains must be built
 * first; TFM groups are rejected.
 */
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Pipeline.Factory.MXU;
using Minoza.BusinessCore.Pipeline.Factory.Outputs;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawData;
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Diagnostic;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Analysis
{
	internal class BusinessAnalysisSingleContextCycleBranchBuilder : BusinessAnalysisBranchBuilderBase
	{
		#region Fields

		private const ushort PositionCorrectedDataIdOffset = 1024;
		private const PipelineFlowSwitches.BranchDataType _branchDataType = PipelineFlowSwitches.BranchDataType.AScan;
		/// <summary>
		/// Gains one entry per phased-array chain built, in build order. It is never cleared here,
		/// so entries from all groups accumulate.
		/// </summary>
		private readonly List<BusinessLayerInfo> _businessLayerInfos;

		#endregion

		#region Private Classes

		/// <summary>
		/// SingleAScanParamters is always set by the chain method. The C-scan and gate window
		/// parameters stay null when the group has no such configuration.
		/// </summary>
		private class BusinessLayerInfo
		{
			#region Properties

			public SingleContextAScanOutput.ConstructorParameters SingleAScanParamters { get; set; }
			public SingleContextCScanOutput.ConstructorParameters SingleContextCScanConstructorParameters { get; set; }
			public GateSynchronizationOutput.ConstructorParameters GateWindowConstructorParameters { get; set; }

			#endregion

			#region Methods

			public BusinessLayerInfo() { }

			#endregion
		}

		#endregion

		#region Properties

		protected override uint Frequency
		{
			get
			{
				return 60;
			}
		}

		#endregion

		#region Methods

		public BusinessAnalysisSingleContextCycleBranchBuilder(IContextGroupList contextGroups, IDataArea dataArea, IRawCycleFile sourceFile, IContextIdConverter contextIdConverter,
			IReadOnlyList<Group> dataLayerGroups) : base(contextGroups, dataArea, sourceFile, contextIdConverter, nameof(BusinessAnalysisSingleContextCycleBranchBuilder), dataLayerGroups: dataLayerGroups)
		{
			_businessLayerInfos = new List<BusinessLayerInfo>();
		}

		/// <summary>
		/// Check if the acquisition setup contains the feature so the analysis setup is mandatory (True), or optional (False)
		/// </summary>
		public static bool IsBranchNeeded(DataConfiguration dataConfiguration)
		{
			// Both conditions are needed: a null or empty SingleContextAScans list gives false
			// even when a cycle handler exists.
			var hasCycleHandler = dataConfiguration.CycleHandler != null;
			var hasSingleContextAScans = dataConfiguration.SingleContextAScans != null && dataConfiguration.SingleContextAScans.Count > 0;
			return hasCycleHandler && hasSingleContextAScans;
		}

		private static bool IsConfigurationValid(ByGroupConfigurations byGroupConfiguration)
		{
			return ContainsAscan(byGroupConfiguration);
		}

		private static bool ContainsAscan(ByGroupConfigurations byGroupConfiguration)
		{
			// A group whose A-scan list is null or empty gets no branch. This matches the
			// non-empty list that the chain method reads with First.
			return byGroupConfiguration.SingleContextAScans != null && byGroupConfiguration.SingleContextAScans.Count > 0;
		}

		protected override bool IsBranchNeeded(ByGroupConfigurations configuration)
		{
			return IsConfigurationValid(configuration);
		}

		protected override bool GetIsBranchNeeded(DataConfiguration dataConfiguration)
		{
			return IsBranchNeeded(dataConfiguration);
		}

		/// <summary>
		/// The general and cycle checks give the same answer through the static check. The
		/// historical branch is never built.
		/// </summary>
		protected override bool GetIsCycleBranchNeeded(DataConfiguration dataConfiguration)
		{
			return GetIsBranchNeeded(dataConfiguration);
		}

		protected override bool IsHistoricalBranchNeeded(DataConfiguration dataConfiguration)
		{
			return false;
		}

		protected override Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupDataLayerChain(ByGroupConfigurations byGroupConfigurations,
			EncoderConfiguration encoderConfiguration, PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, out PipelineFlowSwitches.BranchDataType branchDataType)
		{
			branchDataType = PipelineFlowSwitches.BranchDataType.AScan;

			var nodeChainer = new ConfigurationTreeNodeChainer();

			// Only the first A-scan configuration is used, and its source context decides which
			// IDs pass the filter.
			SingleContextAScanConfiguration singleContextAScanConfig = byGroupConfigurations.SingleContextAScans.First();

			branchDataType = PipelineFlowSwitches.BranchDataType.AScan;

			var singleContextCScanDataConfigurations = byGroupConfigurations.SingleContextCScanDatas;
			// At most one C-scan and one gate window configuration are allowed per group.
			// FirstOrDefault gives null when there is none, which switches off the matching steps
			// below.
			if (singleContextCScanDataConfigurations.Count > 1)
			{
				throw new NotSupportedException("Multiple CScan 60Hz configurations for same group is not supported.");
			}

			var singleContextCScanDataConfiguration = singleContextCScanDataConfigurations.FirstOrDefault();
			if (byGroupConfigurations.GateWindows.Count > 1)
			{
				throw new NotSupportedException("Multiple GateWindow 60Hz configurations for same group is not supported.");
			}

			var gateWindowConfig = byGroupConfigurations.GateWindows.FirstOrDefault();
			// A-scans are always kept. C-scan points are kept only when C-scan data or a gate
			// window will be produced; for example, a group with just a gate window still keeps
			// CScanPoint.
			var typeFilter = new ConfigurationTreeNodeChainer.DataTypesToKeep{  CScanPoint = singleContextCScanDataConfiguration != null || gateWindowConfig != null,
																				AScan = true };
			nodeChainer.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.Drop, typeFilter);

			var contextToKeep = singleContextAScanConfig.Source.Context;

			// Only Normal source contexts are accepted; any other source type stops the build with
			// NotSupportedException.
			if (contextToKeep.Type != SourceContextConfiguration.SourceType.Normal)
			{
				throw new NotSupportedException("Only normal context source is supported in analysis.");
			}

			// Unlike the multi-context builder, this ID filter is narrowed to the single source
			// context within the group.
			nodeChainer.ChainIdFilter(contextToKeep, phasedArrayConventionalContextGroup, ContextIdConverter);

			var createdNodes = nodeChainer.Build();
			AddDisposable(nodeChainer.LastCreatedDisposable);

			var resultNode = createdNodes.Item2;

			// An enabled envelope only logs a warning, and the chain and outputs are built as if
			// it were off.
			if (singleContextAScanConfig.IsEnvelopeEnabled)
			{
				DiagnosticSingleton.Instance.Logger.LogWarning("Envelope generation is not supposed to be activated in analysis. Ignored for now.", nameof(CreatePhasedArrayGroupDataLayerChain));
			}

			// C-scan production is appended after the filtered chain, followed by a filter that
			// keeps only CScanPoint and CScanData for the analysis pipeline. The returned tail
			// becomes that filter, while the head stays the first filter node.
			if (singleContextCScanDataConfiguration != null)
			{
				var singleContextCNodeChainer = new ConfigurationTreeNodeChainer(resultNode);
				singleContextCNodeChainer.ChainCScanDataProduction(singleContextCScanDataConfiguration);
				resultNode = singleContextCNodeChainer.Build().Item2;

				var dataTypeFilter = new DataTypeFilterConfiguration(PipelineType.Analysis, new[] { DataTypeFilterConfiguration.DataTypes.CScanPoint, DataTypeFilterConfiguration.DataTypes.CScanData });
				resultNode = resultNode.Chain(dataTypeFilter);
			}

			// One valid ID range is computed per group and shared by the A-scan, gate and C-scan
			// parameters.
			var dataLayerValidIdRange = GetDataLayerContextIdRange(phasedArrayConventionalContextGroup);

			// The A-scan output maps a data component ID back to its context ID, the reverse
			// direction of the converter used by the ID filter.
			var singleAScanParameters = new SingleContextAScanOutput.ConstructorParameters
			{
				DestinationIdToContextId = index => ContextIdConverter.FromDataComponent(index).ContextId,
				UltrasoundPositionCorrectionLevel = singleContextAScanConfig.PositionCorrectionLevel,
				ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
				DataLayerValidIdRange = dataLayerValidIdRange,
				GroupDataID = singleContextAScanConfig.GroupDataID,
				IsAscanReadingAnalysis = true,
			};

			var businessLayerInfo = new BusinessLayerInfo
			{
				SingleAScanParamters = singleAScanParameters,
			};

			// The gate window parameters pass the configuration itself as the thread-safe window
			// list, together with its correction type and group data ID.
			if (gateWindowConfig != null)
			{
				var gateWindowsConstructorParameters = new GateSynchronizationOutput.ConstructorParameters
				{
					ThreadSafeGateWindowList = gateWindowConfig,
					ContextIdConverter = ContextIdConverter,
					CorrectionType = gateWindowConfig.CorrectionType,
					DataLayerValidIdRange = dataLayerValidIdRange,
					GroupDataId = gateWindowConfig.GroupDataID,
					ObservablePipelineConfiguration = phasedArrayConventionalContextGroup
				};
				businessLayerInfo.GateWindowConstructorParameters = gateWindowsConstructorParameters;
			}
			if (singleContextCScanDataConfiguration != null)
			{
				var singleContextCScanConstructorParameters = new SingleContextCScanOutput.ConstructorParameters
				{
					Configurations = singleContextCScanDataConfiguration.Configurations,
					ContextIdConverter = ContextIdConverter,
					RowIdConverter = null,
					ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
					DataLayerValidIdRange = dataLayerValidIdRange
				};

				businessLayerInfo.SingleContextCScanConstructorParameters = singleContextCScanConstructorParameters;

			}
			// Appends rather than replaces, so each built group contributes its own entry.
			_businessLayerInfos.Add(businessLayerInfo);

			return Tuple.Create(createdNodes.Item1, resultNode);
		}

		protected override Tuple<ConfigurationNode, ConfigurationNode> CreateTotalFocusingMethodGroupDataLayerChain(ByGroupConfigurations byGroupConfigurations,
			EncoderConfiguration encoderConfiguration, TotalFocusingMethodContextGroup totalFocusingMethodContextGroup, BoxGateDataConfiguration boxGateConfiguration,
			out PipelineFlowSwitches.BranchDataType branchDataType)
		{
			// Any TFM group fails the build here.
			throw new NotSupportedException("Total focusing method does not support A-Scan.");
		}

		protected override void AddCycleOutputs(BusinessCycleOutputs businessCycleOutputs)
		{
			// Enforces the call order: at least one phased-array chain must have been created.
			if (_businessLayerInfos.Count == 0)
			{
				throw new InvalidOperationException("Must create post-fifo first.");
			}
			businessCycleOutputs.ThrowIfNull(nameof(businessCycleOutputs));

			var singleAScanParameters = new List<SingleContextAScanOutput.ConstructorParameters>();
			var singleContextCScanParameters = new List<SingleContextCScanOutput.ConstructorParameters>();
			var gateWindowsParameters = new List<GateSynchronizationOutput.ConstructorParameters>();
			// Every entry adds its A-scan parameters, and its C-scan and gate parameters only when
			// they are set. For example, two groups where only the second has a gate window give
			// two A-scan entries, no C-scan entry and one gate entry.
			foreach (BusinessLayerInfo businessLayerInfo in _businessLayerInfos)
			{
				singleAScanParameters.Add(businessLayerInfo.SingleAScanParamters);
				if (businessLayerInfo.SingleContextCScanConstructorParameters != null)
				{
					singleContextCScanParameters.Add(businessLayerInfo.SingleContextCScanConstructorParameters);
				}
				if (businessLayerInfo.GateWindowConstructorParameters != null)
				{
					gateWindowsParameters.Add(businessLayerInfo.GateWindowConstructorParameters);
				}
			}

			// Unlike the multi-context builder, InitializeOutput is always called, even when the
			// C-scan or gate lists are empty.
			businessCycleOutputs.InitializeOutput(singleAScanParameters, singleContextCScanParameters, gateWindowsParameters);
		}

		#endregion
	}
}
