/*
 * Holds the start, end and resolution of the data area and compares each of them within
 * BusinessSetup.DoublePrecision.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Data area setup.
    /// </summary>
    public class DataAreaSetup : System.IEquatable<DataAreaSetup>
    {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;

        public bool Equals(DataAreaSetup other)
        {
            if (other is null) { return false; }
            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other) {  return Equals(other as DataAreaSetup); }
        /// <summary>
        /// Equality is approximate, so a constant keeps the hash codes of equal objects equal.
        /// </summary>
        public override int GetHashCode() { return 0; }
        /// <summary>
        /// Every field is a double, so the member-wise copy shares nothing with the source.
        /// </summary>
        public DataAreaSetup Clone() { return MemberwiseClone() as DataAreaSetup; }
    }
}
