namespace BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod
{
    using System;

    using BaseUtil.Net.Math;

    /// <summary>
    /// Class describing a TotalFocusingMethod computation zone setup
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// Scan Offset interval min
        /// </summary>
        public double ScanOffsetIntervalMin;

        /// <summary>
        /// Scan Offset interval step
        /// </summary>
        public double ScanOffsetIntervalStep;

        /// <summary>
        /// Scan Offset interval max
        /// </summary>
        public double ScanoffsetIntervalMax;

        /// <summary>
        /// Index Offset interval min
        /// </summary>
        public double IndexOffsetIntervalMin;

        /// <summary>
        /// Index Offset interval step
        /// </summary>
        public double IndexOffsetIntervalStep;

        /// <summary>
        /// Index Offset interval max
        /// </summary>
        public double IndexOffsetIntervalMax;

        /// <summary>
        /// Depth Offset interval min
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Depth Offset interval step
        /// </summary>
        public double DepthOffsetIntervalStep;

        /// <summary>
        /// Depth Offset interval max
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Every bound and step uses Comparison's default tolerance; no field here is compared
            // exactly.
            return Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="obj">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // With an exact type check, a derived-class instance is never equal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>TotalFocusingMethod computation zone setup</returns>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // All fields are doubles, so the memberwise copy shares nothing with the source.
            return this.MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
