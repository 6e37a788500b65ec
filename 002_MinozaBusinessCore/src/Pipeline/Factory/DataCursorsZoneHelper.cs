/*
 * Converts a cursor zone given as physical index and depth positions into integer grid positions
 * of a total focusing method computation zone, and returns them with the cursor threshold as
 * ZoneParams. CalculateCursorsZoneParams sends the index bounds and the depth bounds through the
 * same interval routine, each with that axis's minimum, maximum, step and count from the zone.
 * Each pair comes back ordered low to high, so start and end cursors may arrive in either order.
 */
using Minoza.DataComponent.ProcessConfiguration;
using System;
using BaseUtil.Net.Data;
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.BusinessCore.Pipeline.Factory
{
    internal class DataCursorsZoneHelper
    {
        public ZoneParams CalculateCursorsZoneParams(ITotalFocusingMethodComputationZone computationZone, IndexDepthZoneParameters cursorsZonePositions)
        {
            // Index and depth are computed independently of each other, and only Threshold is
            // passed through without conversion.
            Tuple<int, int> indexValues = CalculateIndexValues(computationZone, cursorsZonePositions.IndexStart, cursorsZonePositions.IndexEnd);
            Tuple<int, int> depthValues = CalculateDepthValues(computationZone, cursorsZonePositions.DepthStart, cursorsZonePositions.DepthEnd);

            return new ZoneParams(indexValues.Item1, indexValues.Item2, 
                                        depthValues.Item1, depthValues.Item2, 
                                        cursorsZonePositions.Threshold);
        }

        private static Tuple<int, int> CalculateIndexValues(ITotalFocusingMethodComputationZone computationZone, double indexReference, double indexMeasure)
        {
            return CalculateIntervalValues(computationZone.IndexOffsetMinimum.Value,
                                            computationZone.IndexOffsetMaximum.Value,
                                            computationZone.IndexOffsetStep.Value,
                                            computationZone.IndexOffsetCount.Value,
                                            indexReference,
                                            indexMeasure);
        }

        private static Tuple<int, int> CalculateDepthValues(ITotalFocusingMethodComputationZone computationZone, double depthReference, double depthMeasure)
        {
            return CalculateIntervalValues(computationZone.DepthOffsetMinimum.Value,
                                            computationZone.DepthOffsetMaximum.Value,
                                            computationZone.DepthOffsetStep.Value,
                                            computationZone.DepthOffsetCount.Value,
                                            depthReference,
                                            depthMeasure);
        }

        private static Tuple<int, int> CalculateIntervalValues(double minValue, double maxValue, double stepValue, int countValue, double referenceValue, double measureValue)
        {
            // The axis starts at minValue and spans maxValue - minValue, so a minimum of 2 and a
            // maximum of 10 give a span of 8.
            var axis = new DiscreteAxis(minValue, maxValue - minValue, stepValue);
            // Sets the axis count to the zone's own count rather than keeping the count the axis
            // was built with.
            axis.ChangeCount(countValue);
            // Both positions are mapped on the same axis, so the two results are directly
            // comparable indices.
            int intRefValue = axis.ToInt(referenceValue);
            int intMeasValue = axis.ToInt(measureValue);
            // Orders the pair ascending: a reference of 7 and a measure of 3 give (3, 7), and
            // equal values give (v, v).
            if (intRefValue >= intMeasValue)
            {
                return new Tuple<int, int>(intMeasValue, intRefValue);
            }

            return new Tuple<int, int>(intRefValue, intMeasValue);
        }
    }
}
