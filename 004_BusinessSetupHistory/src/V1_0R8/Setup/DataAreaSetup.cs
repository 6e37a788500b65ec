using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// This class describes the data area parameters that need to be acquired.
    /// </summary>
    public class DataAreaSetup : System.IEquatable<DataAreaSetup>
    {
        /// <summary>
        /// Start of acquisition(scanvalue).
        /// </summary>
        public double ScanStart;

        /// <summary>
        /// End of acquisition(scanvalue).
        /// </summary>
        public double ScanEnd;

        /// <summary>
        /// Acquistion data resolution(mm).
        /// </summary>
        public double ScanResolution;

        /// <inheritdoc />
        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // There is no reference shortcut here. An instance equals itself only through these
            // field comparisons.
            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public DataAreaSetup Clone()
        {
            // Every field is a double, so the memberwise copy is already fully independent. A
            // reference-type field added later would be shared between the copy and the original.
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
