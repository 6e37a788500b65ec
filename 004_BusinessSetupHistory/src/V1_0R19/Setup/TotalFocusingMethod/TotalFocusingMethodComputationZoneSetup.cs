using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Comptation zone setup for total focusing method.
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// Scan offset minimum value of computation zone for total focusing method.
        /// </summary>
        public double ScanOffsetIntervalMin;

        /// <summary>
        /// Scan offset step value of computation zone for total focusing method.
        /// </summary>
        public double ScanOffsetIntervalStep;

        /// <summary>
        /// Scan offset maximum value of computation zone for total focusing method.
        /// </summary>
        public double ScanoffsetIntervalMax;

        /// <summary>
        /// Index offset minimum value of computation zone for total focusing method.
        /// </summary>
        public double IndexOffsetIntervalMin;

        /// <summary>
        /// Index offset step value of computation zone for total focusing method.
        /// </summary>
        public double IndexOffsetIntervalStep;

        /// <summary>
        /// Index offset maximum value of computation zone for total focusing method.
        /// </summary>
        public double IndexOffsetIntervalMax;

        /// <summary>
        /// Depth offset minimum value of computation zone for total focusing method.
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Depth offset step value of computation zone for total focusing method.
        /// </summary>
        public double DepthOffsetIntervalStep;

        /// <summary>
        /// Depth offset maximum value of computation zone for total focusing method.
        /// </summary>
        public double DepthOffsetIntervalMax;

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

            // The nine fields are compared in scan, index, depth order, and the first difference
            // ends the check.
            return
                Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin) &&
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
        /// The exact type check rejects derived instances, so a subclass never equals a base zone.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>Duplicated instance of this object.</returns>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // MemberwiseClone is enough here because every field is a double, so the copy shares
            // no state with the original. The as-cast cannot yield null, since MemberwiseClone
            // returns the same runtime type.
            return this.MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
