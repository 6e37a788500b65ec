/*
 * Builds the index axis for a compound formation in degrees from its first angle, last angle and
 * angle step. The cell count comes from the inspection patch.
 */
using BaseUtil.Net.Unit;

using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;

namespace Minoza.Model.File.Export
{
    internal class CompoundIndexAxisBuilder : IIndexAxisBuilder
    {
        public AxisSettings BuildIndexAxis(IGroup group, Inspection.IPatch patch)
        {
            var compound = group.FormationSettings.Compound.Value;
            double firstAngle = compound.FirstBeamAngle.Value;
            double lastAngle = compound.LastBeamAngle.Value;
            double angleStep = compound.BeamAngleStep.Value;

            return new AxisSettings(UnitType.Degree, firstAngle, lastAngle, angleStep, patch.IndexCellQuantity);
        }
    }
}
