/*
 * Builds the pipeline branch that produces minimum-thickness readings from single-context C-scan
 * data for phased-array and conventional groups. For each such group, the chain builder narrows
 * the C-scan configurations to minimum-thickness ones, fills output indices from them, and chains
 * a C-scan-point type filter followed by C-scan production. It also records the output's
 * constructor parameters in a list that AddCycleOutputs later hands to the cycle outputs. At least
 * one group chain must therefore be built before AddCycleOutputs runs, or it throws. Total
 * focusing method groups are rejected, and no historical branch is ever requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Id;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Pipeline.Factory.Outputs;
using Minoza.DataComponent;
using static Minoza.DataComponent.PipelineConnectionQueueConfiguration;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.ProcessConfiguration.FindMinimumThicknessInZone;
using Minoza.DataComponent.RawData;
using Minoza.BusinessCore.Pipeline.Factory.MXU.Analysis;

using WinUtil.Net.Linq;
namespace Minoza.BusinessCore.Pipeline.Factory.MXU
{
  internal class BusinessMinimumThicknessReadingsBranchBuilder : BusinessAnalysisBranchBuilderBase
  {
    private const PipelineFlowSwitches.BranchDataType BranchDataType = PipelineFlowSwitches.BranchDataType.MinimumThicknessReadings;
    private readonly List<BusinessOutputs> _businessOutputs;
    private readonly uint _contextIdOffset;

    /// <summary>
    /// Reports a fixed 5 Hz rate to the base class, matching the single 5 Hz configuration per
    /// group that GetSingleContextCScanDataConfiguration enforces.
    /// </summary>
    protected override uint Frequency
    {
      get
      {
        const uint FIVE_HZ = 5;
        return FIVE_HZ;
      }
    }

    public BusinessMinimumThicknessReadingsBranchBuilder(IContextGroupList contextGroups, IDataArea dataArea,
                                            IRawCycleFile sourceFile, IContextIdConverter contextIdConverter,
                                            IIdGenerator<uint> idGenerator,
                                            IReadOnlyList<Group> dataLayerGroups) :
      base(contextGroups, dataArea, sourceFile, contextIdConverter, "BusinessMinimumThicknessReadingsBranchBuilder", idGenerator, dataLayerGroups)
    {
      _businessOutputs = new List<BusinessOutputs>();
      _contextIdOffset = SoftIdGenerator.GetNext();
    }

    /// <summary>
    /// Returns true only when a cycle handler is set and the first single-context C-scan entry has
    /// at least one configuration flagged as minimum thickness. Later entries are not examined, so
    /// if only the second entry is flagged the result is false.
    /// </summary>
    public static bool IsBranchNeeded(DataConfiguration dataConfiguration)
    {
      if (dataConfiguration.CycleHandler != null)
      {
        var singleContextCScanData = dataConfiguration.SingleContextCScanDatas;
        if (singleContextCScanData.Count > 0)
        {
          return singleContextCScanData[0].Configurations.Any(kvp => kvp.Value.IsMinimumThickness);
        }
      }

      return false;
    }

    /// <summary>
    /// At group level any C-scan data is enough; the minimum-thickness flag is not checked here.
    /// </summary>
    protected override bool IsBranchNeeded(ByGroupConfigurations byGroupConfiguration)
    {
      return ContainsCscans(byGroupConfiguration);
    }

    protected override bool GetIsBranchNeeded(DataConfiguration dataConfiguration)
    {
      return IsBranchNeeded(dataConfiguration);
    }

    /// <summary>
    /// The cycle branch follows the same rule as the branch itself.
    /// </summary>
    protected override bool GetIsCycleBranchNeeded(DataConfiguration dataConfiguration)
    {
      return GetIsBranchNeeded(dataConfiguration);
    }

    protected override bool IsHistoricalBranchNeeded(DataConfiguration dataConfiguration)
    {
      // Historical Min Thick Readings not required
      return false;
    }

    /// <summary>
    /// Always reports MinimumThicknessReadings as the branch data type and returns the first and
    /// last nodes of the built chain.
    /// </summary>
    protected override Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGroupDataLayerChain(ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration, PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, out PipelineFlowSwitches.BranchDataType branchDataType)
    {
      branchDataType = PipelineFlowSwitches.BranchDataType.MinimumThicknessReadings;
      // Throws if the group holds more than one single-context C-scan configuration.
      var singleContextCScanData = GetSingleContextCScanDataConfiguration(byGroupConfigurations.SingleContextCScanDatas);
      var dataSelectionsCore = MinimumThicknessReadingsFilter.SelectOnlyMinimumThicknessReadings(singleContextCScanData.Configurations);
      var configurationTreeNodeChainer = new ConfigurationTreeNodeChainer();
      // The filter dequeues at end of tree and lets only C-scan points through to the production
      // node chained after it.
      configurationTreeNodeChainer.ChainTypeFilter(Minoza.DataComponent.PipelineConnectionQueueConfiguration.DequeueFrequency.EndOfTree, new ConfigurationTreeNodeChainer.DataTypesToKeep { CScanPoint = true });
      // Output indices draw their IDs from the shared soft ID generator and are filled with one
      // entry per selected minimum-thickness reading.
      var minimumThicknessOutputs = new MinimumThicknessOutputIndices(this.SoftIdGenerator);
      MinimumThicknessOutputIndicesHelper.FillOutputIndicesFromDataSelections(dataSelectionsCore, minimumThicknessOutputs);
      configurationTreeNodeChainer.ChainCScanDataProductionForMinimumThicknessReadings(singleContextCScanData, minimumThicknessOutputs, phasedArrayConventionalContextGroup.DataArea);
      var chain =  configurationTreeNodeChainer.Build();
      var lastNode = chain.Item2;

      // Stores the parameters needed later to construct the output; each call adds one entry to
      // _businessOutputs.
      CreateBusinessOutputs(phasedArrayConventionalContextGroup, dataSelectionsCore, minimumThicknessOutputs, singleContextCScanData.GroupDataID, encoderConfiguration.DataArea, phasedArrayConventionalContextGroup.DataArea);

      return Tuple.Create(chain.Item1, lastNode);
    }

    private void CreateBusinessOutputs(IObservablePipelineConfiguration phasedArrayConventionalContextGroup, IReadOnlyDictionary<CScanDataIdentifier, DataSelection> minimumThicknessReadingsDataSelections, MinimumThicknessOutputIndices minimumThicknessOutputIndices, int groupDataId, IDataAreaWithPlayback dataArea, IDataArea groupDataArea)
    {
      var businessOutput = new BusinessOutputs
      {
        MinimumThicknessReadingsConstructorParameters = new MinimumThicknessReadingsOutput.ConstructorParameters
        {
          Configurations = minimumThicknessReadingsDataSelections,
          ObservablePipelineConfiguration = phasedArrayConventionalContextGroup,
          OutputIndices = minimumThicknessOutputIndices,
          GroupDataID = groupDataId,
          GlobalDataArea = dataArea,
          GroupDataArea = groupDataArea
        }
      };

      _businessOutputs.Add(businessOutput);
    }

    /// <summary>
    /// Returns null for a null or empty collection and the single element when there is exactly
    /// one; more than one throws.
    /// </summary>
    private static SingleContextCScanDataConfiguration GetSingleContextCScanDataConfiguration(IReadOnlyCollection<SingleContextCScanDataConfiguration> singleContextCScanDataCollection)
    {
      SingleContextCScanDataConfiguration configuration = null;
      if (singleContextCScanDataCollection != null)
      {
        if (singleContextCScanDataCollection.Count > 1)
        {
          throw new NotSupportedException("Multiple 5Hz configurations for same group is not supported.");
        }

        configuration = singleContextCScanDataCollection.FirstOrDefault();
      }

      return configuration;
    }

    /// <summary>
    /// Requires at least one group chain to have been built first, because the outputs come from
    /// the parameters recorded during chain creation.
    /// </summary>
    protected override void AddCycleOutputs(BusinessCycleOutputs businessCycleOutputs)
    {
      if (_businessOutputs.Count == 0)
      {
        throw new InvalidOperationException("Must create post-fifo first.");
      }

      businessCycleOutputs.ThrowIfNull(nameof(businessCycleOutputs));
      businessCycleOutputs.InitializeOutput(GetMinimumThicknessReadingsOutput());
    }

    /// <summary>
    /// Total focusing method groups are not handled by this branch, and any call throws.
    /// </summary>
    protected override Tuple<ConfigurationNode, ConfigurationNode> CreateTotalFocusingMethodGroupDataLayerChain(ByGroupConfigurations byGroupConfigurations, EncoderConfiguration encoderConfiguration, TotalFocusingMethodContextGroup totalFocusingMethodContextGroup, BoxGateDataConfiguration boxGateConfiguration, out PipelineFlowSwitches.BranchDataType branchDataType)
    {
      throw new NotSupportedException("This class does not support buffer generation");
    }

    private static bool ContainsCscans(ByGroupConfigurations configuration)
    {
      // True only when the group's C-scan list is non-null and has at least one entry.
      return !configuration.SingleContextCScanDatas.IsNullOrEmpty() && configuration.SingleContextCScanDatas.Count > 0;
    }

    /// <summary>
    /// Collects the non-null constructor parameters in the order the group chains were built,
    /// giving one entry per built chain.
    /// </summary>
    private IReadOnlyList<MinimumThicknessReadingsOutput.ConstructorParameters> GetMinimumThicknessReadingsOutput()
    {
      var outputs = new List<MinimumThicknessReadingsOutput.ConstructorParameters>();

      foreach (var businessOutput in _businessOutputs)
      {
        if (businessOutput.MinimumThicknessReadingsConstructorParameters != null)
        {
          outputs.Add(businessOutput.MinimumThicknessReadingsConstructorParameters);
        }
      }

      return outputs;
    }

    /// <summary>
    /// Holder for the parameters recorded during chain creation and read back by
    /// GetMinimumThicknessReadingsOutput.
    /// </summary>
    private class BusinessOutputs
    {
      public MinimumThicknessReadingsOutput.ConstructorParameters MinimumThicknessReadingsConstructorParameters { get; set; }
    }
  }
}
