using System;

namespace BusinessSetupHistory.V1_0R21.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Value type for the sampling grid of a computation zone: a minimum, step and maximum for each
    /// of the scan, index and depth axes. Equality compares all nine fields using the default
    /// tolerance of Comparison.AreApproximatelyEqual.
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        #region Public methods               
        #region IEquatable<TotalFocusingMethodComputationZoneSetup> implementation
        /// <summary>
        /// Null never equals. All nine fields must agree within tolerance, so a zone whose values
        /// differ only by rounding after a save and reload still compares equal.
        /// </summary>
        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means an instance of a derived class never equals a base
            // instance, in either direction.
            if (obj.GetType() != GetType()) return false;
            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// Every field is a double, so the memberwise copy is already complete and independent of
        /// the source.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }

        #endregion
        #region Public properties and fields                 
        // Gets or sets the minimal value of the scan offset interval in ㎜ for the computation zone.
        public double ScanOffsetIntervalMin;        

        // Gets or sets the step of the scan offset interval in ㎜ for the computation zone.
        public double ScanOffsetIntervalStep;        

        // Gets or sets the maximal value of the scan offset interval in ㎜ for the computation zone.
        public double ScanoffsetIntervalMax;       

        // Gets or sets the minimal value of the index offset interval in ㎜ for the computation zone.
        public double IndexOffsetIntervalMin;       

        // Gets or sets the step of the index offset interval in ㎜ for the computation zone.
        public double IndexOffsetIntervalStep;       

        // Gets or sets the maximal value of the index offset interval in ㎜ for the computation zone.
        public double IndexOffsetIntervalMax;       

        // Gets or sets the minimal value of the depth offset interval in ㎜ for the computation zone.
        public double DepthOffsetIntervalMin;

        // Gets or sets the step of the depth offset interval in ㎜ for the computation zone.
        public double DepthOffsetIntervalStep;

        // Gets or sets the maximal value of the depth offset interval in ㎜ for the computation zone.
        public double DepthOffsetIntervalMax;
        #endregion
    }
}
