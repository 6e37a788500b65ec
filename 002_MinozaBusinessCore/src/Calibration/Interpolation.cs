/*
 * Estimates values at requested context indexes by fitting a cubic spline through known reference
 * points. When the requested range reaches past the known one, linearly extrapolated end points
 * are added first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Calibration
{
    internal static class Interpolation
    {
        public static double[] InterpolateGainsOrDelays(IReadOnlyList<int> contextIndexes, IReadOnlyList<double> referenceValues, IReadOnlyList<int> outContextIndexes)
        {
            // Two points is the minimum, because each extrapolated end uses two neighbouring
            // reference values.
            if (contextIndexes.Count < 2)
            {
                throw new ArgumentException("At least two contexts are required to interpolate");
            }

            if (outContextIndexes.Count == 0)
            {
                throw new ArgumentException("Nothing to interpolate");
            }

            var extendedXSample = new List<double>(contextIndexes.Count + 2);
            var extendedYSample = new List<double>(contextIndexes.Count + 2);

            //for evaluation extremities, interpolate with the 2 first and 2 last values
            if (outContextIndexes[0] < contextIndexes[0])
            {
                // Only the first and last requested indexes are compared, so both index lists are
                // expected in ascending order; known points (2,10) and (5,16) with requested index
                // 0 add the point (0,6).
                extendedXSample.Add(outContextIndexes[0]);
                extendedYSample.Add(BaseUtil.Net.Math.Interpolation.Linear.Evaluate(contextIndexes[0], referenceValues[0], contextIndexes[1], referenceValues[1], outContextIndexes[0]));
            }
            extendedXSample.AddRange(contextIndexes.Select(x => (double)x));
            extendedYSample.AddRange(referenceValues);
            if (outContextIndexes.Last() > contextIndexes.Last())
            {
                extendedXSample.Add(outContextIndexes.Last());
                extendedYSample.Add(BaseUtil.Net.Math.Interpolation.Linear.Evaluate(contextIndexes[contextIndexes.Count - 2], referenceValues[referenceValues.Count - 2], contextIndexes[contextIndexes.Count - 1], referenceValues[referenceValues.Count - 1], outContextIndexes.Last()));
            }

            // The spline passes through every reference point and any added end, so a requested
            // index equal to a known index returns that index's reference value.
            var cubicSplineInterpolation = BaseUtil.Net.Math.Interpolation.CubicSpline.Interpolate(extendedXSample, extendedYSample);
            return outContextIndexes.Select(x => cubicSplineInterpolation.Evaluate(x)).ToArray();
        }
    }
}
