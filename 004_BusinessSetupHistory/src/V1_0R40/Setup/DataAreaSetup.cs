/*
 * Describes a rectangular data area as scan and index ranges, each with a start, an end and a
 * resolution. Two areas are equal when all six values agree within the AreApproximatelyEqual
 * default tolerance. Clone gives an independent copy, because every field is a double.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using BaseUtil.Net.Math;

    public class DataAreaSetup : IEquatable<DataAreaSetup>
    {
        #region Members

        public double ScanStart;

        public double ScanEnd;

        public double ScanResolution;

        public double IndexStart;

        public double IndexEnd;

        public double IndexResolution;
        #endregion Members

        #region IEquatable
        public bool Equals(DataAreaSetup other)
        {
            if (other is null)
            {
                return false;
            }
            // There is no reference shortcut, so even a self-comparison runs these checks; the &&
            // chain stops at the first pair outside tolerance.
            return this.ScanStart.AreApproximatelyEqual(other.ScanStart) &&
                this.ScanEnd.AreApproximatelyEqual(other.ScanEnd) &&
                this.ScanResolution.AreApproximatelyEqual(other.ScanResolution) &&
                this.IndexStart.AreApproximatelyEqual(other.IndexStart) &&
                this.IndexEnd.AreApproximatelyEqual(other.IndexEnd) &&
                this.IndexResolution.AreApproximatelyEqual(other.IndexResolution);
        }

        public override bool Equals(object other)
        {
            return Equals(other as DataAreaSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with tolerance-based Equals. Values that match
            // within tolerance can still differ in their bits, so any hash built from the fields
            // could split equal areas. As a result, every instance lands in one hash bucket.
            return 0;
        }
        #endregion IEquatable

        #region ClonableMembers

        /// <summary>
        /// Creates a shallow copy of the current <see cref="DataAreaSetup"/> object.
        /// </summary>
        /// <returns>A shallow copy of this instance.</returns>
        public DataAreaSetup Clone()
        {
            return this.MemberwiseClone() as DataAreaSetup;
        }
        #endregion ClonableMembers
    }
}
