/*
 * Chooses the digital output configuration appended after the pipeline's last configuration node.
 * If any conventional group uses coupling-check beam formation, the configuration carries those
 * groups' context IDs, and its overrun check is on unless the inspection uses a time encoder. With
 * no coupling-check group and no time encoder, only the overrun check is enabled. Otherwise both
 * checks are disabled and nothing is chained. An enabled configuration is chained under the last
 * node, followed by an output node.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU
{
  internal class DigitalOutputBranchBuilder
  {
    private readonly IContextIdConverter _contextIdConverter;
    private readonly IEncoding _encoding;

    public DigitalOutputBranchBuilder(IContextIdConverter ctxconv, IEncoding encoding)
    {
      _contextIdConverter = ctxconv;
      _encoding = encoding;
    }

    public DigitalOutputConfiguration BuildDigitalOutputBranch(ConfigurationNode lastConfigurationNode,
      IEnumerable<IContextGroup> groups)
    {
      // Coupling-check groups take priority over the encoder test; an empty result moves on to the
      // overrun-only case.
      var couplingCheckGroups = GetCouplingCheckGroups(groups);

      if (couplingCheckGroups.Any())
      {
        return BuildOverrunAndCouplingCheck(couplingCheckGroups, lastConfigurationNode);
      }
      // Overrun checking is skipped for time-encoded inspections.
      if (!_encoding.IsInspectionWithTimeEncoder())
      {
        return BuildOverrun(lastConfigurationNode);
      }

      // Reached only with no coupling-check groups and a time encoder. The disabled configuration
      // has an empty ID list and is not chained into the tree.
      return GetDisabledConfig();
    }

    private static DigitalOutputConfiguration GetDisabledConfig()
    {
      return new DigitalOutputConfiguration(new SwappableIdCollection(new List<uint>()))
      {
        CouplingCheckParam =
        {
          IsEnable = false
        },
        OverrunCheckParam =
        {
          IsEnable = false
        }
      };
    }

    private static DigitalOutputConfiguration BuildOverrun(ConfigurationNode lastConfigurationNode)
    {
      DigitalOutputConfiguration digitalOutputConfiguration = new DigitalOutputConfiguration(new SwappableIdCollection(new List<uint>()));
      digitalOutputConfiguration.CouplingCheckParam.IsEnable = false;
      digitalOutputConfiguration.OverrunCheckParam.IsEnable = true;

      ChainNode(lastConfigurationNode, digitalOutputConfiguration);

      return digitalOutputConfiguration;
    }

    private DigitalOutputConfiguration BuildOverrunAndCouplingCheck(List<IPhasedArrayConventionalContextGroup> couplingGroups,
      ConfigurationNode lastConfigurationNode)
    {
      DigitalOutputConfiguration digitalOutputConfiguration = new DigitalOutputConfiguration(GetUniqueIdsFromGroups(couplingGroups));

      // For a time-encoded inspection, overrun is off, but the coupling-check configuration is
      // still chained.
      digitalOutputConfiguration.OverrunCheckParam.IsEnable = !_encoding.IsInspectionWithTimeEncoder();

      ChainNode(lastConfigurationNode, digitalOutputConfiguration);

      return digitalOutputConfiguration;
    }

    private List<IPhasedArrayConventionalContextGroup> GetCouplingCheckGroups(IEnumerable<IContextGroup> groups)
    {
      var couplingCheckGroups = new List<IPhasedArrayConventionalContextGroup>();
      foreach (IContextGroup group in groups)
      {
        // Only conventional-ultrasound groups are considered, and they are cast to the
        // phased-array/conventional interface to read their beam formation type.
        if (group.GroupTechnology == Technology.ConventionalUltrasound)
        {
          IPhasedArrayConventionalContextGroup phasedArrayGroup = GetPhasedArrayGroup(group);
          if (phasedArrayGroup.BeamFormationType.Value == FormationType.CouplingCheck)
          {
            couplingCheckGroups.Add(phasedArrayGroup);
          }
        }
      }

      return couplingCheckGroups;
    }

    private SwappableIdCollection GetUniqueIdsFromGroups(List<IPhasedArrayConventionalContextGroup> groupsList)
    {
      var configurationIds = new List<uint>();

      foreach (var group in groupsList)
      {
        foreach (var context in group.Contexts)
        {
          // Adds one data-component ID per context, converted from the pair of group ID and
          // context ID, in group then context order.
          configurationIds.Add(_contextIdConverter.ToDataComponent(group.ID, context.ID));
        }
      }

      return new SwappableIdCollection(configurationIds);
    }

    private static IPhasedArrayConventionalContextGroup GetPhasedArrayGroup(IContextGroup group)
    {
      return group as IPhasedArrayConventionalContextGroup;
    }

    /// <summary>
    /// Adds the digital output node as a child of the given node, then adds an OutputConfiguration
    /// node as its child. The reassignment of the parameter is local only, so the caller's node
    /// reference is not changed.
    /// </summary>
    private static void ChainNode(ConfigurationNode lastConfigurationNode, IConfiguration configuration)
    {
      ConfigurationNode couplingCheckConfigNode = new ConfigurationNode(configuration);
      lastConfigurationNode.Add(couplingCheckConfigNode);
      lastConfigurationNode = couplingCheckConfigNode;

      ConfigurationNode outputConfigNode = new ConfigurationNode(new OutputConfiguration());
      lastConfigurationNode.Add(outputConfigNode);
    }
  }
}
