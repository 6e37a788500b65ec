/*
 * Holds the scan and index bounds and resolutions of a data area, with approximate value equality
 * and a copy method.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class DataAreaSetup : IEquatable<DataAreaSetup> {
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double IndexStart;
        public double IndexEnd;
        public double IndexResolution;
        public bool IsIndexStartReferencedToZero;

        /// <summary>
        /// This method has no same-instance shortcut and goes straight to the field comparisons.
        /// The boolean is the only field compared exactly, and it is also the sole input to
        /// GetHashCode.
        /// </summary>
        public bool Equals(DataAreaSetup other) {
            if (other == null) {
                return false;
            }
            return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart)
                && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd)
                && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution)
                && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart)
                && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd)
                && Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution)
                && this.IsIndexStartReferencedToZero == other.IsIndexStartReferencedToZero;
        }

        public override bool Equals(object other) {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode() {
            return IsIndexStartReferencedToZero.GetHashCode();
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, but every field here is a double or a bool, so the
        /// copy shares nothing and can be edited without touching the source.
        /// </summary>
        public DataAreaSetup Clone() {
            return this.MemberwiseClone() as DataAreaSetup;
        }
    }
}
