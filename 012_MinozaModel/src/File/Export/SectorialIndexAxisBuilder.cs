/*
 * Builds the index axis for a sectorial formation in degrees from its first angle, last angle and
 * angle step. The cell count comes from the inspection patch.
 */
using BaseUtil.Net.Unit;

using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;

namespace Minoza.Model.File.Export
{
    internal class SectorialIndexAxisBuilder : IIndexAxisBuilder
    {
        public AxisSettings BuildIndexAxis(IGroup group, Inspection.IPatch patch)
        {
            ISectorialFormation sectorial = group.FormationSettings.Sectorial.Value;
            double firstAngle = sectorial.FirstBeamAngle.Value;
            double lastAngle = sectorial.LastBeamAngle.Value;
            double angleStep = sectorial.BeamAngleStep.Value;

            return new AxisSettings(UnitType.Degree, firstAngle, lastAngle, angleStep, patch.IndexCellQuantity);
        }
    }
}
