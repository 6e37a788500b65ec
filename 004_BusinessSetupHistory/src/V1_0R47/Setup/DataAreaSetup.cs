using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Defines the data area dimension than produced by the firmware for a merged B-Scan.
    /// </summary>
    public class DataAreaSetup: System.IEquatable<DataAreaSetup>
    { 
        /// <summary>
        /// <para></para>
        /// Scan axis start point. Unit is millimeter. Data from phy can only be positive. <para></para>
        /// </summary>
        public double ScanStart;
        
        /// <summary>
        /// <para></para>
        /// Scan axis end point. Unit is millimeter. <para></para>
        /// </summary>
        public double ScanEnd;
        
        /// <summary>
        /// <para></para>
        /// Scan axis resolution. Unit is millimeter. For TOFD dead zone above upper bound is apply. <para></para>
        /// </summary>
        public double ScanResolution;

        /// <summary>
        /// <para></para>
        /// Index axis start point. Unit is millimeter. <para></para>
        /// </summary>
        public double IndexStart;

        /// <summary>
        /// <para></para>
        /// Index axis end point. Unit is millimeter. <para></para>
        /// </summary>
        public double IndexEnd;

        /// <summary>
        /// <para></para>
        /// Index axis resolution. Unit is millimeter. For TOFD dead zone apply. <para></para>
        /// </summary>
        public double IndexResolution;
        
        /// <summary>
        /// <para></para>
        /// Determines if the index axis start is referenced to zero <para></para>
        /// </summary>
        public bool IsIndexStartReferencedToZero;
        
        /// <summary>
        /// <para></para>
        /// Determines if we are starting at an index offset to zero if it's the first beam location <para></para>
        /// </summary>
        public bool IsFirstBeamToZeroIndexOffsetActive;

        /// <summary>
        /// Deep Clone
        /// </summary>
        /// <returns>The DataAreaSetup with same type</returns>
        public DataAreaSetup Clone()
        {
            // MemberwiseClone copies field by field. Every field here is a double or bool, so the
            // copy shares nothing with the original. A reference-type field added later would be
            // shared, not duplicated.
            return MemberwiseClone() as DataAreaSetup;
        }

        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All six axis bounds and resolutions must agree within 1e-14 as Comparison measures
            // it, and both flags must match exactly.
            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 0.00000000000001) &&
                    Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 0.00000000000001) &&
                    Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 0.00000000000001) &&
                    Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 0.00000000000001) &&
                    Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 0.00000000000001) &&
                    Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, 0.00000000000001) &&
                    IsIndexStartReferencedToZero == other.IsIndexStartReferencedToZero &&
                    IsFirstBeamToZeroIndexOffsetActive == other.IsFirstBeamToZeroIndexOffsetActive;

        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // Equals uses a tolerance, so a constant hash keeps equal areas hashing alike.
            return 0;
        }
    }
}
