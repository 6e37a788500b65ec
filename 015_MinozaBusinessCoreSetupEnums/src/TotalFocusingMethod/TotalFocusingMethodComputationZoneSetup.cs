using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using System;

namespace Minoza.BusinessCore.Setup.TotalFocusingMethod
{
    /// <summary>
    ///  Represents the setup configuration for the total focusing computation zone setup.
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        #region Fields
        public double ScanOffsetIntervalMin;
        public double ScanOffsetIntervalStep;
        public double ScanoffsetIntervalMax;
        public double IndexOffsetIntervalMin;
        public double IndexOffsetIntervalStep;
        public double IndexOffsetIntervalMax;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalStep;
        public double DepthOffsetIntervalMax;

        #endregion

        #region IEquatable<TotalFocusingMethodComputationZoneSetup>

        /// <summary>
        ///  Compares 2 TotalFocusingMethodComputationZoneSetup objects.
        /// </summary>
        /// <param name="other"> TotalFocusingMethodComputationZoneSetup object that has to be compared to.</param>
        /// <returns> Return if the 2 TotalFocusingMethodComputationZoneSetup objects are identicals.</returns>
        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // All nine values use the library's default tolerance.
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
        #endregion

        #region Override of Object

        /// <summary>
        /// Override of the virtual method Equals(Object).
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // This exact type check rejects subclass instances.
            if (obj.GetType() != this.GetType()) { return false; }

            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        /// <summary>
        /// Override of the virtual method GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates a shallow copy of this TotalFocusingMethodComputationZoneSetup object.
        /// </summary>
        /// <returns> Return a clone of a TotalFocusingMethodComputationZoneSetup object. </returns>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // All fields are doubles, so this shallow copy is fully independent. MemberwiseClone
            // keeps the runtime type, so the as-cast never yields null.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
        #endregion
    }
}
