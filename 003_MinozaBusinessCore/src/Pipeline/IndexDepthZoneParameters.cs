/*
 * Immutable zone bounded by start and end values in index and depth, plus a threshold, all fixed
 * by the constructor. BoxGateDataConfiguration stores one and passes it along with
 * GateZoneChanged.
 */
namespace Minoza.BusinessCore.Pipeline
{
    public class IndexDepthZoneParameters
    {
        public double IndexStart { get; }
        public double IndexEnd { get; }
        public double DepthStart { get; }
        public double DepthEnd { get; }
        public double Threshold { get; }

        public IndexDepthZoneParameters(double indexStart, double indexEnd, double depthStart, double depthEnd, double threshold)
        {
            IndexStart = indexStart;
            IndexEnd = indexEnd;
            DepthStart = depthStart;
            DepthEnd = depthEnd;
            Threshold = threshold;
        }
    }
}
