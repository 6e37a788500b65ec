using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    /// <summary>
    /// Rectangular data area in the scan and index directions. It holds only doubles, so a shallow
    /// copy is a full copy.
    /// </summary>
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        /// <summary>
        /// Scan (horizontal) start [mm]
        /// </summary>
        public double ScanStart;

        /// <summary>
        /// Scan (horizontal) end [mm]
        /// </summary>
        public double ScanEnd;

        /// <summary>
        /// Scan (horizontal) resolution [mm]
        /// </summary>
        public double ScanResolution;

        /// <summary>
        /// Index (vertical) start [mm]
        /// </summary>
        public double IndexStart;

        /// <summary>
        /// Index (vertical) end [mm]
        /// </summary>
        public double IndexEnd;

        /// <summary>
        /// Index (vertical) resolution [mm]
        /// </summary>
        public double IndexResolution;

        #region IEquatable
        /// <summary>
        /// Unlike the other setups, this has no same-reference shortcut. Every field is compared
        /// within DoublePrecision even for the same instance.
        /// </summary>
        public bool Equals(DataAreaSetup other) =>
            !(other is null)
            && Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, BusinessSetup.DoublePrecision)
            && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, BusinessSetup.DoublePrecision)
            && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, BusinessSetup.DoublePrecision)
            && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, BusinessSetup.DoublePrecision)
            && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, BusinessSetup.DoublePrecision)
            && Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, BusinessSetup.DoublePrecision);

        public override bool Equals(object other) => Equals(other as DataAreaSetup);

        public override int GetHashCode() => 0;
        #endregion

        /// <summary>
        /// Clones the data area setup
        /// </summary>
        /// <returns>A new instance of data area setup</returns>
        public DataAreaSetup Clone() => MemberwiseClone() as DataAreaSetup;
    }
}
