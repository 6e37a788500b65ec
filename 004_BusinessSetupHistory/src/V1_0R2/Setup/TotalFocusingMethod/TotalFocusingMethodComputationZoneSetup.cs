using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Zone de calcul du TFM.
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// Déport de la sonde minimum sur x [mm].
        /// </summary>
        public double ScanOffsetIntervalMin;
        
        /// <summary>
        /// Pas du déport de la sonde sur x [mm].
        /// </summary>
        public double ScanOffsetIntervalStep;
        
        /// <summary>
        /// Déport de la sonde maximum sur x [mm].
        /// </summary>
        public double ScanoffsetIntervalMax;
        
        /// <summary>
        /// Déport de la sonde minimum sur y [mm].
        /// </summary>
        public double IndexOffsetIntervalMin;
        
        /// <summary>
        /// Pas du déport de la sonde sur y [mm].
        /// </summary>
        public double IndexOffsetIntervalStep;
        
        /// <summary>
        /// Déport de la sonde maximum sur y [mm].
        /// </summary>
        public double IndexOffsetIntervalMax;
        
        /// <summary>
        /// Déport de la sonde minimum sur z [mm].
        /// </summary>
        public double DepthOffsetIntervalMin;
        
        /// <summary>
        /// Pas du déport de la sonde sur z [mm].
        /// </summary>
        public double DepthOffsetIntervalStep;
        
        /// <summary>
        /// Déport de la sonde maximum sur z [mm].
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <inheritdoc />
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

            // All nine bounds and steps use Comparison's default tolerance. Every pair must match,
            // so changing only a step size is reported as a different zone.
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

        /// <inheritdoc />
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

            return Equals((TotalFocusingMethodComputationZoneSetup) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// MemberwiseClone is a complete copy here because every field is a double, so the clone
        /// shares no mutable state with the source.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}
