/*
 * Mutable scan and index bounds of a zone.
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

        /// <summary>
        /// Empty means all four bounds equal exactly 0. Double.Equals uses no tolerance, so a bound
        /// of 1e-12 makes the zone non-empty.
        /// </summary>
        public bool IsEmpty()
        {
            return ScanStart.Equals(0) && ScanEnd.Equals(0) && IndexStart.Equals(0) && IndexEnd.Equals(0);
        }

        /// <summary>
        /// Checks only the start corner; the end values may be anything.
        /// </summary>
        public bool IsStartPositionAtZero()
        {
            return ScanStart.Equals(0) && IndexStart.Equals(0);
        }
    }
}
