using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Grid over which TFM is computed. Each of the scan, index and depth axes has a minimum, a
    /// step and a maximum, in mm.
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// Minimal value of the computation zone along the Scan axis (in mm)
        /// </summary>
        public double ScanOffsetIntervalMin;

        /// <summary>
        /// Step value in mm to pass from one scan offset position to another
        /// </summary>
        public double ScanOffsetIntervalStep;

        /// <summary>
        /// Maximal value of the computation zone along the Scan axis (in mm)
        /// </summary>
        public double ScanoffsetIntervalMax;

        /// <summary>
        /// Minimal value of the computation zone along the Index axis (in mm)
        /// </summary>
        public double IndexOffsetIntervalMin;

        /// <summary>
        /// Step value in mm to pass from one index offset position to another
        /// </summary>
        public double IndexOffsetIntervalStep;

        /// <summary>
        /// Maximal value of the computation zone along the Index axis (in mm)
        /// </summary>
        public double IndexOffsetIntervalMax;

        /// <summary>
        /// Minimal value of the computation zone along the Depth axis (in mm)
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Step value in mm to pass from one depth offset position to another
        /// </summary>
        public double DepthOffsetIntervalStep;

        /// <summary>
        /// Maximal value of the computation zone along the Depth axis (in mm)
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

            // No tolerance is passed, so all nine values use the default tolerance of
            // Comparison.AreApproximatelyEqual.
            return Comparison.AreApproximatelyEqual(this.ScanOffsetIntervalMin, other.ScanOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(this.ScanOffsetIntervalStep, other.ScanOffsetIntervalStep)
                   && Comparison.AreApproximatelyEqual(this.ScanoffsetIntervalMax, other.ScanoffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(this.IndexOffsetIntervalMin, other.IndexOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(this.IndexOffsetIntervalStep, other.IndexOffsetIntervalStep)
                   && Comparison.AreApproximatelyEqual(this.IndexOffsetIntervalMax, other.IndexOffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalStep, other.DepthOffsetIntervalStep)
                   && Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
        }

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

            // The exact type check means an instance of a derived class never equals a base
            // instance through this overload.
            if (obj.GetType() != this.GetType())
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
        /// All fields are doubles, so the memberwise copy shares no state with the original.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return this.MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
