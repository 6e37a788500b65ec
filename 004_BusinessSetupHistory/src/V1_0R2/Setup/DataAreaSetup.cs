using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create DataArea setup element
    /// </summary>
    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        #region IEquatable implementation

        /// <summary>
        /// A null argument is never equal. The four scan values use the 1e-14
        /// tolerance.
        /// </summary>
        public bool Equals(DataAreaSetup other)
        {
            return other != null &&
                (Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1e-14) &&
                Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14) &&
                Comparison.AreApproximatelyEqual(ScanPosition, other.ScanPosition, 1e-14) &&
                Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14));
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Make a deep copy of an instance
        /// </summary>
        public DataAreaSetup Clone()
        {
            // MemberwiseClone makes a shallow copy. That copy is complete only while every field
            // is a value type, and any reference field added later would be shared between the
            // copies.
            return MemberwiseClone() as DataAreaSetup;
        }
        #endregion
        
        public double ScanStart;
        public double ScanEnd;
        public double ScanResolution;
        public double ScanPosition;

    }
}
