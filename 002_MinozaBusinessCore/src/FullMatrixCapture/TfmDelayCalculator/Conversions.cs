/*
 * Converts an arc length on a circle of the given radius into degrees.
 */
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    public static class Conversions
    {
        public static double ConvertCircularSegmentToAngle(double segment, double radius)
        {
            // For example, a segment of π times the radius gives 180.
            return 180 * segment / (System.Math.PI * radius);
        }
    }
}
