/*
 * Changeable scan and index range; all four bounds at exactly zero mean an empty zone, and both
 * starts at zero mean the zone starts at the origin.
 */
namespace Minoza.BusinessCore.Pipeline
{
    public class ScanIndexZoneParameters
    {
        public double ScanStart;
        public double ScanEnd;
        public double IndexStart;
        public double IndexEnd;

        public ScanIndexZoneParameters(double scanStart, double scanEnd, double indexStart, double indexEnd)
        {
            ScanStart = scanStart;
            ScanEnd = scanEnd;
            IndexStart = indexStart;
            IndexEnd = indexEnd;
        }

        public bool IsEmpty()
        {
            // Exact comparisons: -0.0 counts as zero, but a small nonzero value such as 1e-12 does
            // not.
            return ScanStart.Equals(0) && ScanEnd.Equals(0)
                && IndexStart.Equals(0) && IndexEnd.Equals(0);
        }

        public bool IsStartPositionAtZero()
        {
            return ScanStart.Equals(0) && IndexStart.Equals(0);
        }
    }
}
