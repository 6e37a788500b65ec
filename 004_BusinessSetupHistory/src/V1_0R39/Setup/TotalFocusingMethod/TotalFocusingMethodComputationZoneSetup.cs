using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R39.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Information about a TFM computation zone
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        #region Properties

        /// <summary>
        /// Scan offset interval minimum in mm.
        /// </summary>
        public Double ScanOffsetIntervalMin;

        /// <summary>
        /// Scan offset interval steps in mm.
        /// </summary>
        public Double ScanOffsetIntervalStep;

        /// <summary>
        /// Scan offset interval maximum in mm.
        /// </summary>
        public Double ScanoffsetIntervalMax;

        /// <summary>
        /// Index offset interval minimum in mm.
        /// </summary>
        public Double IndexOffsetIntervalMin;

        /// <summary>
        /// Index offset interval steps in mm.
        /// </summary>
        public Double IndexOffsetIntervalStep;

        /// <summary>
        /// Index offset interval maximum in mm.
        /// </summary>
        public Double IndexOffsetIntervalMax;

        /// <summary>
        /// Depth offset interval minimum in mm.
        /// </summary>
        public Double DepthOffsetIntervalMin;

        /// <summary>
        /// Depth offset interval steps in mm.
        /// </summary>
        public Double DepthOffsetIntervalStep;

        /// <summary>
        /// Depth offset interval maximum in mm.
        /// </summary>
        public Double DepthOffsetIntervalMax;
        #endregion

        #region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.</returns>
        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All nine bounds and steps take part, each with the Comparison default tolerance.
            // Scan is checked before index and depth, and the first mismatch stops the chain.
            return Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep)
                   && Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep)
                   && Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The runtime types must match exactly before casting.
            if (obj.GetType() != this.GetType())
                return false;

            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }
        #endregion

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns>The cloned object</returns>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // All fields are doubles, so the memberwise copy shares no state with the source.
            // MemberwiseClone keeps the runtime type, so the cast succeeds.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
