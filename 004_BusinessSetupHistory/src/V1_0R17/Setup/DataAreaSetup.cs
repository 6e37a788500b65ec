using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    /// <summary>
    /// Scan and index extent and resolution of the acquired data area.
    /// </summary>
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        public bool Equals(DataAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // All six values must match within DoublePrecision. There is no reference shortcut, so
            // comparing an instance with itself still evaluates every field.
            return this.ScanStart.AreApproximatelyEqual(other.ScanStart, BusinessSetup.DoublePrecision) && this.ScanEnd.AreApproximatelyEqual(other.ScanEnd, BusinessSetup.DoublePrecision) && this.ScanResolution.AreApproximatelyEqual(other.ScanResolution, BusinessSetup.DoublePrecision) && this.IndexStart.AreApproximatelyEqual(other.IndexStart, BusinessSetup.DoublePrecision) && this.IndexEnd.AreApproximatelyEqual(other.IndexEnd, BusinessSetup.DoublePrecision) && this.IndexResolution.AreApproximatelyEqual(other.IndexResolution, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public DataAreaSetup Clone()
        {
            // All fields are doubles, so this shallow copy is fully independent of the original.
            // Adding a reference-type field would make the copy share it.
            return this.MemberwiseClone() as DataAreaSetup;
        }

        /// <summary>
        /// Gets or sets the scan start
        /// </summary>        
        public double ScanStart;

        /// <summary>
        /// Gets or sets the scan end
        /// </summary>        
        public double ScanEnd;

        /// <summary>
        /// Gets or sets the scan resolution
        /// </summary>        
        public double ScanResolution;

        /// <summary>
        /// Gets or sets the index start
        /// </summary>        
        public double IndexStart;

        /// <summary>
        /// Gets or sets the index end
        /// </summary>        
        public double IndexEnd;

        /// <summary>
        /// Gets the index resolution
        /// </summary>        
        public double IndexResolution;
    }
}
