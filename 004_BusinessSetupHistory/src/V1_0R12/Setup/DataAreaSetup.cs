using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    /// <summary>
    /// Class to define the setup of a data area.
    /// </summary>
    public class DataAreaSetup: IEquatable<DataAreaSetup>
    {
        /// <summary> The beginning position of the scan. </summary>
        public double ScanStart;

        /// <summary>The ending position of the scan.</summary>
        public double ScanEnd;

        /// <summary>The resolution of the space between two scans.</summary>
        public double ScanResolution;

        /// <summary>
        /// There is no reference shortcut here, so the three values are always compared, each
        /// within 1e-14.
        /// </summary>
        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14)
                   && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// All fields are doubles, so the shallow MemberwiseClone gives a fully independent copy.
        /// The cast cannot give null because the clone keeps the runtime type.
        /// </summary>
        public DataAreaSetup Clone()
        {
            return MemberwiseClone() as DataAreaSetup;
        }
    }
}
