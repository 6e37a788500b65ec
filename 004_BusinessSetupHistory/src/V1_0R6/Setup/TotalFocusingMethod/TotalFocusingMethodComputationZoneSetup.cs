using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Represents the TFM ComputationZone Setup
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// First scanning position to compute [mm]
        /// </summary>
        public double ScanOffsetIntervalMin;
        /// <summary>
        /// Scanning step [mm]
        /// </summary>
        public double ScanOffsetIntervalStep;
        /// <summary>
        /// Last scanning position to compute [mm]
        /// </summary>
        public double ScanoffsetIntervalMax;
        /// <summary>
        /// First indexing position to compute [mm]
        /// </summary>
        public double IndexOffsetIntervalMin;
        /// <summary>
        /// Indexing step [mm]
        /// </summary>
        public double IndexOffsetIntervalStep;
        /// <summary>
        /// Last indexing position to compute [mm]
        /// </summary>
        public double IndexOffsetIntervalMax;
        /// <summary>
        /// First depth position to compute [mm]
        /// </summary>
        public double DepthOffsetIntervalMin;
        /// <summary>
        /// Depth step [mm]
        /// </summary>
        public double DepthOffsetIntervalStep;
        /// <summary>
        /// Last depth position to compute [mm]
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <summary>
        /// Indicates whether the current <see cref="TotalFocusingMethodComputationZoneSetup"/> is equal to another <see cref="TotalFocusingMethodComputationZoneSetup"/>.
        /// </summary>
        /// <param name="other">The <see cref="TotalFocusingMethodComputationZoneSetup"/> to compare with this instance.</param>
        /// <returns>True if the current <see cref="TotalFocusingMethodComputationZoneSetup"/> is equal to another <see cref="TotalFocusingMethodComputationZoneSetup"/>.</returns>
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

            // Each of the nine bounds and steps is compared with Comparison's default tolerance,
            // so zones that differ only by rounding noise compare equal.
            return Comparison.AreApproximatelyEqual(this.ScanOffsetIntervalMin, other.ScanOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(this.ScanOffsetIntervalStep, other.ScanOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(this.ScanoffsetIntervalMax, other.ScanoffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(this.IndexOffsetIntervalMin, other.IndexOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(this.IndexOffsetIntervalStep, other.IndexOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(this.IndexOffsetIntervalMax, other.IndexOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalStep, other.DepthOffsetIntervalStep) &&
                   Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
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
            // An instance of a derived type never compares equal to this one.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return this.Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="TotalFocusingMethodComputationZoneSetup"/>.</returns>
        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// Clone of the current <see cref="TotalFocusingMethodComputationZoneSetup"/> using MemberwiseClone
        /// </summary>
        /// <returns>A clone of the current <see cref="TotalFocusingMethodComputationZoneSetup"/></returns>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // Every field is a double, so this memberwise copy is already independent of the
            // source. The as cast always succeeds because MemberwiseClone keeps the runtime type.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
