/*
 * Builds the index axis for a custom formation from the refracted angles of its contexts. It falls
 * back to a unitless 1-to-N axis when the angle spacing cannot serve as a resolution.
 */
using System.Linq;

using BaseUtil.Net.Unit;

using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.File.Export
{
    internal class CustomIndexAxisBuilder : IIndexAxisBuilder
    {
        public AxisSettings BuildIndexAxis(IGroup group, Inspection.IPatch patch)
        {
            var contextCollection = group.FormationSettings.Contexts.Value;
            double indexStart = 0,indexEnd = 0, indexResolution = 0; 
            UnitType unit = UnitType.Degree;

            if (contextCollection.Count >= 1)
            {
                indexStart = contextCollection[0].BeamPositioning.RefractedAngle;
                indexEnd = contextCollection.Last().BeamPositioning.RefractedAngle;
            }

            if (contextCollection.Count >= 2)
            {
                // The resolution is the gap between the first two contexts only; angles 30, 32, 34
                // give a 30 to 34 degree axis with step 2.
                indexResolution = contextCollection[1].BeamPositioning.RefractedAngle - indexStart;
            }
            
            if(indexResolution <= float.Epsilon)   //making sure index resolution is never zero or very small value
            {
                // Zero or one context, equal angles or descending angles all land here. Two
                // contexts at 40 degrees become the axis 1 to 2, step 1. With no contexts the end
                // is 0.
                indexStart = 1;
                indexEnd = contextCollection.Count;
                indexResolution = 1;
                unit = UnitType.None;
            }
            
            return new AxisSettings(unit, indexStart, indexEnd, indexResolution, patch.IndexCellQuantity);
        }
    }
}
