/*
 * Builds the analysis branch that filters a group's data down to A-scans and prepares A-scan
 * formation outputs, reporting a frequency of 20 to the base builder. A static check decides from
 * the whole data configuration whether the branch is required. A per-group check accepts a group
 * that has end-scan data or A-scan formations. Either chain-creation override builds the node
 * chain and stores a layer info in the shared list, and AddCycleOutputs reads that list
 * afterwards, so a chain must be created first.
 */
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;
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

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Analysis
{
	internal class BusinessAnalysisMultiContextCycleBranchBuilder : BusinessAnalysisBranchBuilderBase
	{
		#region Fields

		/// <summary>
		/// Holds the info stored by the latest chain-creation call. Each call clears the list
		/// first, so it carries at most one entry, and AddCycleOutputs throws while it is empty.
		/// </summary>
		private readonly List<BusinessLayerInfo> _businessLayerInfos;

		#endregion

		#region Private Classes

		/// <summary>
		/// Carries per-group data from chain building to output creation. A null
		/// AScanFormationConstructorParameters means the group produces no formation output.
		/// </summary>
		private class BusinessLayerInfo
		{
			#region Properties

			public AScanFormationOutput.ConstructorParameters AScanFormationConstructorParameters { get; set; }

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
				return 20;
			}
		}
        #endregion

		#region Methods

		public BusinessAnalysisMultiContextCycleBranchBuilder(IContextGroupList contextGroups, IDataArea dataArea, IRawCycleFile sourceFile, IContextIdConverter contextIdConverter,
			IReadOnlyList<Group> dataLayerGroups) : base(contextGroups, dataArea, sourceFile, contextIdConverter, nameof(BusinessAnalysisMultiContextCycleBranchBuilder), dataLayerGroups: dataLayerGroups)
		{
			_businessLayerInfos = new List<BusinessLayerInfo>();
		}

		/// <summary>
		/// Check if the acquisition setup contains the feature so the analysis setup is mandatory (True), or optional (False)
		/// </summary>
		public static bool IsBranchNeeded(DataConfiguration dataConfiguration)
		{
			// The branch is required when the first TFM scan configuration has a Gpu set, or when
			// any TFM end-scan data exists. Only the first configuration's Gpu is inspected.
			var tfmConfigurations = dataConfiguration.TotalFocusingMethodScanConfigurations();
			if ((tfmConfigurations.Any() && tfmConfigurations.First().Gpu != null) || dataConfiguration.TotalFocusingMethodEndScanDatas.Any())
			{
				//Need Phase Configuration Branch to generate A-Scans used by TFM
				return true;
			}

			// Otherwise the branch is needed only if the first phased-array configuration has a
			// Gpu. With no phased-array configurations, Any() is false and so is the result.
			var phaseArrayConfigurations = dataConfiguration.PhaseArrayConfigurations();
			return phaseArrayConfigurations.Any() && phaseArrayConfigurations.First().Gpu != null;
		}

		private static bool IsConfigurationValid(ByGroupConfigurations byGroupConfiguration)
		{
			// A group qualifies with at least one TFM end-scan entry or at least one A-scan
			// formation, and either one alone is enough.
			return ContainsEndScans(byGroupConfiguration) || ContainsAscanFormations(byGroupConfiguration);
		}

		private static bool ContainsAscanFormations(ByGroupConfigurations byGroupConfigurations)
		{
			return byGroupConfigurations.AScanFormations.Count != 0;
		}

		private static bool ContainsEndScans(ByGroupConfigurations byGroupConfigurations)
		{
			return byGroupConfigurations.TotalFocusingMethodEndScanDatas.Count != 0;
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
		/// The general and cycle checks give the same answer, both through the static
		/// IsBranchNeeded. The historical branch is never built.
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
			branchDataType = PipelineFlowSwitches.BranchDataType.SScan;
			var nodeChainer = new ConfigurationTreeNodeChainer();
			var ascanFormations = byGroupConfigurations.AScanFormations;
			// At most one formation is allowed per group. First below also needs at least one,
			// because it throws on an empty sequence.
			if (ascanFormations.Count > 1)
			{
				throw new NotSupportedException("Multiple 20Hz formation configurations for same group is not supported.");
			}
			var ascanFormation = ascanFormations.First();

			// The chain keeps only A-scan data and then passes only IDs of this context group.
			// Build returns the chain's first and last nodes.
			var typeFilter = new ConfigurationTreeNodeChainer.DataTypesToKeep { AScan = true };
			nodeChainer.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.Drop, typeFilter);
			nodeChainer.ChainIdFilter(phasedArrayConventionalContextGroup, ContextIdConverter);
			var createdNodes = nodeChainer.Build();
			// The chainer's last disposable is registered with this builder through AddDisposable.
			AddDisposable(nodeChainer.LastCreatedDisposable);
			var resultNode = createdNodes.Item2;

			// The converter lambda captures the context group, so context indices become data IDs
			// only when the output invokes it. GroupDataID is cast to int.
			var businessLayerInfo = new BusinessLayerInfo
			{
				AScanFormationConstructorParameters = new AScanFormationOutput.ConstructorParameters
				{
					BusinessContextIDToDataIDConverter = index => ContextIdConverter.ToDataComponent(phasedArrayConventionalContextGroup, index),
					UltrasoundPositionCorrectionLevel = ascanFormation.PositionCorrectionLevel,
					MaximumLegQuantity = ascanFormation.MaximumVolumetricLegsCount,
					ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
					GroupDataID = (int)ascanFormation.GroupDataID
				}
			};

			// Clearing before adding keeps only this group's info. If several groups are built,
			// AddCycleOutputs sees only the last one.
			_businessLayerInfos.Clear();
			_businessLayerInfos.Add(businessLayerInfo);

			return Tuple.Create(createdNodes.Item1, resultNode);
		}

		protected override Tuple<ConfigurationNode, ConfigurationNode> CreateTotalFocusingMethodGroupDataLayerChain(ByGroupConfigurations byGroupConfigurations,
			EncoderConfiguration encoderConfiguration, TotalFocusingMethodContextGroup totalFocusingMethodContextGroup, BoxGateDataConfiguration boxGateConfiguration,
			out PipelineFlowSwitches.BranchDataType branchDataType)
		{
			var tfmEndScanConfigurations = byGroupConfigurations.TotalFocusingMethodEndScanDatas;
			// The same one-per-group rule applies here, and index 0 below assumes the list is not
			// empty.
			if (tfmEndScanConfigurations.Count > 1)
			{
				throw new NotSupportedException("Multiple 20Hz TFM configurations for same group is not supported.");
			}
			var tfmEndScanConfiguration = tfmEndScanConfigurations[0];

			return CreateOldTfmEndScan(totalFocusingMethodContextGroup, out branchDataType, tfmEndScanConfiguration);
		}

		/// <summary>
		/// Builds the same A-scan type filter and context ID filter as the phased-array path but
		/// tags the branch TFMEndScan. It stores an empty layer info, so AddCycleOutputs finds no
		/// formation parameters for it.
		/// </summary>
		private Tuple<ConfigurationNode, ConfigurationNode> CreateOldTfmEndScan(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup,
			out PipelineFlowSwitches.BranchDataType branchDataType, TotalFocusingMethodEndScanDataConfiguration tfmEndScanConfiguration)
		{

			branchDataType = PipelineFlowSwitches.BranchDataType.TFMEndScan;
			var nodeChainer = new ConfigurationTreeNodeChainer();

			var typeFilter = new ConfigurationTreeNodeChainer.DataTypesToKeep{ AScan = true };
			nodeChainer.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.Drop, typeFilter);
			nodeChainer.ChainIdFilter(totalFocusingMethodContextGroup, ContextIdConverter);

			var createdNodes = nodeChainer.Build();
			AddDisposable(nodeChainer.LastCreatedDisposable);

			var resultNode = createdNodes.Item2;

			var businessLayerInfo = new BusinessLayerInfo();

			_businessLayerInfos.Clear();
			_businessLayerInfos.Add(businessLayerInfo);

			return Tuple.Create(createdNodes.Item1, resultNode);
		}

		protected override void AddCycleOutputs(BusinessCycleOutputs businessCycleOutputs)
		{
			// Enforces the call order: a chain-creation method must have stored layer info before
			// outputs are added.
			if (_businessLayerInfos.Count == 0)
			{
				throw new InvalidOperationException("Must create post-fifo first.");
			}
			businessCycleOutputs.ThrowIfNull(nameof(businessCycleOutputs));

			var formationOutputParameters = new List<AScanFormationOutput.ConstructorParameters>();
			// Only infos that have formation parameters are forwarded. For example, after the TFM
			// path the single info has null parameters, the list stays empty and InitializeOutput
			// is not called.
			foreach (BusinessLayerInfo businessLayerInfo in _businessLayerInfos)
			{
				if (businessLayerInfo.AScanFormationConstructorParameters != null)
				{
					formationOutputParameters.Add(businessLayerInfo.AScanFormationConstructorParameters);
				}
			}

			if (formationOutputParameters.Count > 0)
			{
				businessCycleOutputs.InitializeOutput(formationOutputParameters);
			}
		}

		#endregion
	}
}
