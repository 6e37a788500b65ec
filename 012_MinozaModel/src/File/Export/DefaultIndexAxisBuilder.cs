using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal class DefaultIndexAxisBuilder : IIndexAxisBuilder
    {
        /// <summary>
        /// Uses the patch's axis in its own unit. The cell quantity comes from the patch argument.
        /// </summary>
        public AxisSettings BuildIndexAxis(IGroup group, Inspection.IPatch patch)
        {
            double indexStart = group.Patch.IndexStart.Value;
            double indexEnd = group.Patch.IndexEnd.Value;
            double indexResolution = group.Patch.IndexResolution.Value;

            return new AxisSettings(group.Patch.IndexStart.Unit, indexStart, indexEnd, indexResolution, patch.IndexCellQuantity);
        }
    }
}
