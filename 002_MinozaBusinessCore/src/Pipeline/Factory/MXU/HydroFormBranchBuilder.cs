/*
 * Adds a hydro-form branch to a configuration node tree, but only for raster inspections whose
 * groups contain no full-matrix-capture technology; otherwise it returns null. The branch is a
 * HydroFormConfiguration node added under the given node, with an OutputConfiguration node added
 * under it. Its smart-indexing thresholds come from the scan deck's index step and step window.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Mechanical;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU
{
    class HydroFormBranchBuilder
    {
        readonly IEncoding _encoding;

        public HydroFormBranchBuilder(IEncoding encoding)
        {
            _encoding = encoding;
        }

        public HydroFormConfiguration AddHydroFormBranchIfNeeded(ConfigurationNode lastNode, IEnumerable<IContextGroup> groups)
        {
            if (!IsRaster() || HasTfm(groups))
            {
                return null;
            }
            return AddHydroFormBranch(lastNode);
        }

        private static bool HasTfm(IEnumerable<IContextGroup> groups)
        {
            return groups.Any(group => group.GroupTechnology == Technology.FullMatrixCaptureUltrasound);
        }

        bool IsRaster()
        {
            return _encoding.InspectionType.Value == InspectionType.Raster;
        }

        HydroFormConfiguration AddHydroFormBranch(ConfigurationNode lastNode)
        {
            // The just-right threshold is the index step minus the step window, and the too-far
            // threshold is the index step itself. For example, an index step of 10 mm and a step
            // window of 2 mm give 8 mm and 10 mm.
            var hydroFormConfiguration = new HydroFormConfiguration
            {
                SmartIndexingParam =
                    {
                        ProbeIndexAxisJustRightInMm = _encoding.ScanDeckConfiguration.IndexStep - _encoding.ScanDeckConfiguration.StepWindow,
                        ProbeIndexAxisTooFarInMm = _encoding.ScanDeckConfiguration.IndexStep
                    }
            };
            ChainNode(lastNode, hydroFormConfiguration);
            return hydroFormConfiguration;
        }

        static void ChainNode(ConfigurationNode lastNode, IConfiguration configuration)
        {
            var node = new ConfigurationNode(configuration);
            lastNode.Add(node);
            lastNode = node;
            var outputNode = new ConfigurationNode(new OutputConfiguration());
            lastNode.Add(outputNode);
            lastNode = outputNode;
        }
    }
}
