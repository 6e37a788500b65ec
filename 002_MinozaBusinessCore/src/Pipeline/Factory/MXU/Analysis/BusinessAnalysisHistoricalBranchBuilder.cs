/*
 * Builds the configuration node chains for a pipeline branch that handles multi-context C-scan
 * data and TFM top and side scan data, on top of BusinessAnalysisBranchBuilderBase. Each
 * overridden chain method first validates the group's configuration. It then creates a
 * ConfigurationTreeNodeChainer and appends type filters, a context id filter and processing nodes
 * in a fixed order. It records the produced source ids in a DataLayerInfo kept in _dataLayerInfos
 * and returns the node pair produced by Build(). Disposables from the GPU node builder and from
 * each chainer's last created node are registered with the base via AddDisposable, and cycle
 * outputs are refused by throwing.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Pipeline.Factory.GpuNode;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.Model.Data;
using DataType = Minoza.Model.Data.DataType;

using BaseUtil.Net.Extensions;
using BaseUtil.Net.Id;

using WinUtil.Net.Linq;
namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Analysis
{
	internal class BusinessAnalysisHistoricalBranchBuilder : BusinessAnalysisBranchBuilderBase
	{
		/// <summary>
		/// Only the TFM chain uses this, passing it to each ChainSoftCScan call.
		/// </summary>
		private readonly IRowIdConverter _rowIdConverter;
		/// <summary>
		/// Copied unchanged into the out parameter of both chain methods, whatever the group.
		/// </summary>
		private readonly PipelineFlowSwitches.BranchDataType _branchDataType;

		/// <summary>
		/// Gets one entry for each chain actually built; a TFM group with neither scan returns
		/// early and adds nothing.
		/// </summary>
		private readonly System.Collections.Generic.List<DataLayerInfo> _dataLayerInfos;
		
		private GpuNodeBuilder GpuNodeBuilder { get; }

		/// <summary>
		/// Reports the largest possible uint as this branch's frequency.
		/// </summary>
		protected override uint Frequency => uint.MaxValue;

        public BusinessAnalysisHistoricalBranchBuilder(
			IContextGroupList contextGroups, 
			IDataArea dataArea, 
			IRawCycleFile sourceFile, 
			IContextIdConverter contextIdConverter,
			IRowIdConverter rowIdConverter,
			PipelineFlowSwitches.BranchDataType branchDataType,
			IIdGenerator<uint> idGenerator,
			System.Collections.Generic.IReadOnlyList<Group> dataLayerGroups)
			: base(
				contextGroups, 
				dataArea, 
				sourceFile, 
				contextIdConverter, 
				nameof(BusinessAnalysisHistoricalBranchBuilder),
				idGenerator, 
				dataLayerGroups)
		{
			// Only rowIdConverter is checked here; the remaining arguments are handed to the base
			// constructor as they are.
			rowIdConverter.ThrowIfNull(nameof(rowIdConverter));

			_rowIdConverter = rowIdConverter;
			_branchDataType = branchDataType;
			// Built from the base's ContextIdConverter, ContextGroups and DataLayerGroups, which
			// are available because the base constructor has already run; its registered GPU
			// configuration is then tied to this builder's disposal.
			GpuNodeBuilder = new GpuNodeBuilder(ContextIdConverter, ContextGroups, DataLayerGroups);
			AddDisposable(GpuNodeBuilder.RegisteredGpuConfiguration);

			_dataLayerInfos = new System.Collections.Generic.List<DataLayerInfo>();
        }

		/// <summary>
		/// The branch is needed when any of the four collections (multi-context C-scans, B-scans,
		/// TFM top scans, TFM side scans) has entries; the decision is made on the whole
		/// configuration.
		/// </summary>
		public static bool IsBranchNeeded(DataConfiguration dataConfiguration)
		{
			return
				!dataConfiguration.MultiContextCScanDatas.IsNullOrEmpty()
				|| !dataConfiguration.BScans.IsNullOrEmpty()
				|| !dataConfiguration.TotalFocusingMethodTopScanDatas.IsNullOrEmpty()
				|| !dataConfiguration.TotalFocusingMethodSideScanDatas.IsNullOrEmpty()
				;
		}

		/// <summary>
		/// Every group passes this per-group check, so the decision rests on the
		/// whole-configuration checks below.
		/// </summary>
		protected override bool IsBranchNeeded(ByGroupConfigurations byGroupConfiguration) => true;

		protected override bool GetIsBranchNeeded(DataConfiguration dataConfiguration)
		{
			return IsBranchNeeded(dataConfiguration);
		}

		/// <summary>
		/// This builder never produces a cycle branch, which matches AddCycleOutputs throwing.
		/// </summary>
		protected override bool GetIsCycleBranchNeeded(DataConfiguration dataConfiguration)
		{
			return false;
		}

		/// <summary>
		/// A historical branch is needed in exactly the cases where the branch itself is needed.
		/// </summary>
		protected override bool IsHistoricalBranchNeeded(DataConfiguration dataConfiguration)
		{
			return GetIsBranchNeeded(dataConfiguration);
		}
		
		protected override System.Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupDataLayerChain(
			ByGroupConfigurations byGroupConfigurations, 
			EncoderConfiguration encoderConfiguration, 
			PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup,
			out PipelineFlowSwitches.BranchDataType branchDataType)
		{
			// Assigned before any check so the out parameter holds the configured value on the
			// returning path.
			branchDataType = _branchDataType;

			// Only groups with multi-context C-scan data get a phased-array chain; any other group
			// reaches the throw below.
			if (ContainsMultiContextCScan(byGroupConfigurations))
			{
				return CreatePhasedArrayGroupDataLayerChainCScanDatasBranch(byGroupConfigurations, encoderConfiguration, phasedArrayConventionalContextGroup);
			}

			throw new System.InvalidProgramException("What can we do here? This should not happens!");
		}

		private static bool ContainsMultiContextCScan(ByGroupConfigurations byGroupConfigurations)
		{
			return byGroupConfigurations.MultiContextCScanDatas.Count != 0;
		}

		private System.Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupDataLayerChainCScanDatasBranch(
			ByGroupConfigurations byGroupConfigurations,
			EncoderConfiguration encoderConfiguration,
			PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
		{
			// Node order: keep C-scan points and encoders, keep only this group's contexts,
			// produce C-scan data, then keep C-scan data and encoders while dropping points, so
			// each filter narrows what the next node sees.
			var dataLayerNodeChainer = new ConfigurationTreeNodeChainer();

			// Validation runs before anything is chained: more than one entry throws here, and
			// zero entries throw in GetFirstMultiContextCScanData.
			ThrowIfMoreThanOneMultiContextInDataConfiguration(byGroupConfigurations);
			var multiContextCScanData = GetFirstMultiContextCScanData(byGroupConfigurations);

			// Called on the caller's encoder configuration before any node is chained.
			encoderConfiguration.AddInspectionEncoders();

			ChainKeepCscanPointAndEncoders(dataLayerNodeChainer);

			ChainKeepContextsOfGroup(phasedArrayConventionalContextGroup, dataLayerNodeChainer);
			// The returned pair holds the source id and data type of the produced C-scan data,
			// which are recorded below.
			var cscanDataInfo = ChainCScanSoftProcessing(phasedArrayConventionalContextGroup, dataLayerNodeChainer, multiContextCScanData);

			ChainKeepCscanDataAndEncoders(dataLayerNodeChainer);
			var dataDetails = ParseCScanDataInfos(cscanDataInfo);
			_dataLayerInfos.Add(DataLayerInfo.BuildFrom(dataDetails));

			// Build comes first, so LastCreatedDisposable is read only once the whole chain is in
			// place.
			var nodeChain = dataLayerNodeChainer.Build();
			AddDisposable(dataLayerNodeChainer.LastCreatedDisposable);
			return nodeChain;
		}

		private static DataLayerInfo.CScanDataDetails ParseCScanDataInfos(Tuple<uint, DataType> cscanDataInfo)
		{
			// Item1 is the source id and Item2 is the data type, in the order
			// ChainCScanSoftProcessing returns them.
			var sourceId = cscanDataInfo.Item1;
			var dataType = cscanDataInfo.Item2;

			return new DataLayerInfo.CScanDataDetails
			{
				CScanDataType = dataType,
				CScanDataSourceId = sourceId
			};
		}

		private void ChainKeepContextsOfGroup(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, 
			ConfigurationTreeNodeChainer dataLayerNodeChainer)
		{
			dataLayerNodeChainer.ChainIdFilter(phasedArrayConventionalContextGroup, ContextIdConverter);
		}

		private System.Tuple<uint, DataType> ChainCScanSoftProcessing(
			IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup,
			ConfigurationTreeNodeChainer dataLayerNodeChainer,
			MultiContextCScanDataConfiguration multiContextCScanData)
		{
			return dataLayerNodeChainer.ChainCScanDataProduction(
				multiContextCScanData,
				phasedArrayConventionalContextGroup,
				SoftIdGenerator);
		}

		private static void ChainKeepCscanDataAndEncoders(ConfigurationTreeNodeChainer dataLayerNodeChainer)
		{
			// CScanPoint is switched off here, so points kept by the first filter are dropped
			// after C-scan production.
			var dataToKeep = new ConfigurationTreeNodeChainer.DataTypesToKeep
			{
				Encoders = true,
				CScanData = true,
				CScanPoint = false,
			};

			dataLayerNodeChainer.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.Unknown, dataToKeep);
		}

		private static void ChainKeepCscanPointAndEncoders(ConfigurationTreeNodeChainer dataLayerNodeChainer)
		{
			// Only these two flags are set; the others keep their defaults from DataTypesToKeep.
			var dataToKeep = new ConfigurationTreeNodeChainer.DataTypesToKeep
			{
				CScanPoint = true,
				Encoders = true,
			};

			dataLayerNodeChainer.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.Unknown, dataToKeep);
		}

		private static void ThrowIfMoreThanOneMultiContextInDataConfiguration(ByGroupConfigurations byGroupConfigurations)
		{
			// Zero entries pass this check and are rejected later by
			// GetFirstMultiContextCScanData.
			if (byGroupConfigurations.MultiContextCScanDatas.Count > 1)
			{
				throw new System.NotSupportedException("Multiple CScan buffer configurations for same group is not supported (yet).");
			}
		}

		private static MultiContextCScanDataConfiguration GetFirstMultiContextCScanData(
			ByGroupConfigurations byGroupConfigurations)
		{
			System.Collections.Generic.IEnumerable<MultiContextCScanDataConfiguration> multiContextCScanDatas = 
				byGroupConfigurations.MultiContextCScanDatas;
			// Guards First() so that an empty collection throws InvalidProgramException rather
			// than InvalidOperationException.
			if (multiContextCScanDatas.Count() < 1)
			{
				throw new System.InvalidProgramException($"There is no MulticontextCScan in $byGroupConfigurations ");
			}

			return multiContextCScanDatas.First();
		}

		protected override System.Tuple<ConfigurationNode, ConfigurationNode> CreateTotalFocusingMethodGroupDataLayerChain(
			ByGroupConfigurations byGroupConfigurations,
			EncoderConfiguration encoderConfiguration, 
			TotalFocusingMethodContextGroup totalFocusingMethodContextGroup, 
			BoxGateDataConfiguration boxGateConfiguration,
			out PipelineFlowSwitches.BranchDataType branchDataType)
		{
			branchDataType = _branchDataType;
			
			var sideScans = byGroupConfigurations.TotalFocusingMethodSideScanDatas;
			var topScans = byGroupConfigurations.TotalFocusingMethodTopScanDatas;
			// Each list may hold zero or one entry; two top scans, or two side scans, are
			// rejected.
			if (sideScans.Count > 1 || topScans.Count > 1)
			{
				throw new System.NotSupportedException("Multiple TFM Top or Side buffer configurations for same group is not supported.");
			}

			var sideScanDataConfiguration = sideScans.FirstOrDefault();
			var topScanDataConfiguration = topScans.FirstOrDefault();

			// A group with neither scan gets a null chain and no DataLayerInfo, but branchDataType
			// is still set.
			if (sideScanDataConfiguration == null && topScanDataConfiguration == null)
			{
				return null;
			}

			// The encoder checks run only once at least one scan is known to be configured.
			if (encoderConfiguration.EncoderIdentifiers.Count == 0)
			{
				throw new System.ArgumentException("Need at least one encoder configuration.");
			}

			if (encoderConfiguration.DataArea == null)
			{
				throw new System.ArgumentException("Need a valid DataArea in the encoder configuration.");
			}

			var dataLayerNodeChainer = new ConfigurationTreeNodeChainer();
			
			var filterAscanDataToKeep = new ConfigurationTreeNodeChainer.DataTypesToKeep
			{
				AScan = true,
				Encoders = true,
			};
			// The first filter keeps A-scans and encoders, then only this group's contexts pass
			// the id filter.
			dataLayerNodeChainer.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.Unknown, filterAscanDataToKeep);
			dataLayerNodeChainer.ChainIdFilter(totalFocusingMethodContextGroup, ContextIdConverter);
			// Stays 0 when no top scan is configured; for example, with only a side scan the
			// recorded details read Top 0 and Side set to the id from the side-scan call.
			var topScanSoftCScanSourceId = 0u;
			if (topScanDataConfiguration != null)
			{
				// The final argument is false for the top scan and true for the side scan; when
				// both scans exist, top is chained first.
				topScanSoftCScanSourceId = dataLayerNodeChainer.ChainSoftCScan(
					totalFocusingMethodContextGroup,
					ContextIdConverter,
					_rowIdConverter,
					SoftIdGenerator,
					false);
			}

			var sideScanSoftCScanSourceId = 0u;
			if (sideScanDataConfiguration != null)
			{
				sideScanSoftCScanSourceId = dataLayerNodeChainer.ChainSoftCScan(
					totalFocusingMethodContextGroup,
					ContextIdConverter,
					_rowIdConverter,
					SoftIdGenerator,
					true);
			}

			// The same DataTypesToKeep instance is reused with AScan off and CScanData on, so the
			// closing filter keeps encoders and C-scan data.
			filterAscanDataToKeep.AScan = false;
			filterAscanDataToKeep.CScanData = true;
			dataLayerNodeChainer.ChainTypeFilter(PipelineConnectionQueueConfiguration.DequeueFrequency.Unknown, 
				filterAscanDataToKeep);
			
			var tfmDataInfo = new DataLayerInfo.TfmDataDetails
			{
				TopScanSoftCScanSourceId = topScanSoftCScanSourceId,
				SideScanSoftCScanSourceId = sideScanSoftCScanSourceId
			};
			_dataLayerInfos.Add(DataLayerInfo.BuildFrom(tfmDataInfo));

			var nodeChain = dataLayerNodeChainer.Build();
			AddDisposable(dataLayerNodeChainer.LastCreatedDisposable);
			return nodeChain;
		}

		protected override void AddCycleOutputs(BusinessCycleOutputs businessCycleOutputs)
		{
			// Any request for cycle outputs throws, since this builder produces no cycle branch.
			throw new System.NotSupportedException("20Hz buffer branch does not support cycle outputs");
		}

		/// <summary>
		/// Tagged union: Type records which member of _as holds meaningful data.
		/// </summary>
		private class DataLayerInfo
		{
			public struct CScanDataDetails
			{
				public DataType CScanDataType { get; set; }
				public uint CScanDataSourceId { get; set; }
			}

			public struct TfmDataDetails
			{
				public uint TopScanSoftCScanSourceId { get; set; }
				public uint SideScanSoftCScanSourceId { get; set; }
			}

			private struct BScansDetails
			{
				public uint BScanSourceId { get; set; }
			}

			private enum DataLayerType
			{
				Unknown,
				CScanData,
				TfmData,
				BScanData,
			}

			/// <summary>
			/// Explicit layout puts all three members at offset 0, so they share storage and
			/// writing one overwrites the others.
			/// </summary>
			[StructLayout(LayoutKind.Explicit)]
			private struct DataUnion
			{
				[FieldOffset(0)]
				public CScanDataDetails CScanData;
				[FieldOffset(0)]
				public TfmDataDetails TfmData;
				[FieldOffset(0)]
				private readonly BScansDetails BScanData;
			};
			private readonly DataUnion _as;

			public static DataLayerInfo BuildFrom(CScanDataDetails details)
			{
				return new DataLayerInfo(details);
			}

			public static DataLayerInfo BuildFrom(TfmDataDetails details)
			{
				return new DataLayerInfo(details);
			}

			private DataLayerType Type { get; }

			/// <summary>
			/// The detail constructors chain here to set Type and zero the union, then write their
			/// own member.
			/// </summary>
			private DataLayerInfo(DataLayerType type)
			{
				Type = type;
				_as = new DataUnion();
			}

			private DataLayerInfo(CScanDataDetails details) : this(DataLayerType.CScanData)
			{
				_as.CScanData = details;
			}

			private DataLayerInfo(TfmDataDetails details) : this(DataLayerType.TfmData)
			{
				_as.TfmData = details;
			}
		}
	}
}
