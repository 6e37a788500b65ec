using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    /// <summary>
    /// One beam context within a group: delays, gains, angles, the TCG curve and its gates.
    /// </summary>
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public bool Equals(ContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SumGain counts only when SumGainMode matches and is not Auto. ScanOffset and
            // IndexOffset use the library's default tolerance, not DoublePrecision. A null
            // TimeCorrectedGainCurve equals only another null.
            return ID == other.ID &&
                BeamDelay.AreApproximatelyEqual(other.BeamDelay, BusinessSetup.DoublePrecision) &&
                GainOffset.AreApproximatelyEqual(other.GainOffset, BusinessSetup.DoublePrecision) &&
                SumGainMode == other.SumGainMode &&
                (SumGainMode == Enums.SumGainMode.Auto || SumGain.AreApproximatelyEqual(other.SumGain, BusinessSetup.DoublePrecision)) &&
                SkewAngle.AreApproximatelyEqual(other.SkewAngle, BusinessSetup.DoublePrecision) &&
                (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
                Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve) &&
                ScanOffset.AreApproximatelyEqual(other.ScanOffset) &&
                IndexOffset.AreApproximatelyEqual(other.IndexOffset) &&
                RefractedAngle.AreApproximatelyEqual(other.RefractedAngle, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            // Non-ContextSetup arguments compare unequal.
            return this.Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                return hash;
            }
        }

        /// <summary>
        /// Gets or sets the ID
        /// </summary>
        public uint ID;
        
        /// <summary>
        /// Gets or sets the beam delay
        /// </summary>        
        public double BeamDelay;

        /// <summary>
        /// Gets or sets the gain offset
        /// </summary>        
        public double GainOffset;

        /// <summary>
        /// Gets or sets the sum gain
        /// </summary>
        public double SumGain;

        /// <summary>
        /// Gets or sets the sum gain mode
        /// </summary>
        public Enums.SumGainMode SumGainMode;

        /// <summary>
        /// Gets or sets the skew angle
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// Gets or sets the TCG
        /// </summary>        
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        /// <summary>
        /// Gets or sets the scan offset
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Gets or sets the index offset
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Gets or sets the refracted angle
        /// </summary>
        public double RefractedAngle;

        /// <summary>
        /// Gets or sets the list of Gate setups
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();
    }
}
