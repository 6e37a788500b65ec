/*
 * Builds a unitless index axis numbered 1 to N, one step per context of the linear formation, with
 * the patch's cell count.
 */
using BaseUtil.Net.Unit;

using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal class LinearIndexAxisBuilder : IIndexAxisBuilder
    {
        public AxisSettings BuildIndexAxis(IGroup group, Inspection.IPatch patch)
        {
            double indexQuantity = group.FormationSettings.Contexts.Value.Count;

            return new AxisSettings(UnitType.None, 1, indexQuantity, 1, patch.IndexCellQuantity);
        }
    }
}
