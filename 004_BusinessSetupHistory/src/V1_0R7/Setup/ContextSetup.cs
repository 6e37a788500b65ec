using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R7.Setup.Enums;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Scalars compare within the shared tolerance. The TCG curve uses static Equals, so two null
    /// curves match.
    /// </summary>
    public class ContextSetup : IEquatable<ContextSetup>
    {
        /// <summary>
        /// Gets or sets the identifier for this context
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
        public SumGainMode SumGainMode;

        /// <summary>
        /// Gets or sets the skew angle
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// Gets or sets the list of the gates
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();

        /// <summary>
        /// Gets or sets the time corrected gain curve
        /// </summary>
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        /// <inheritdoc />
        public bool Equals(ContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SumGainMode is compared before the Auto shortcut, so SumGain is ignored only when
            // both modes are Auto.
            return ID == other.ID &&
                Math.Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision) &&
                Math.Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                SumGainMode == other.SumGainMode &&
                (SumGainMode == SumGainMode.Auto || Math.Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                Math.Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
                Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        // This override exists only to keep FxCop happy
        /// <inheritdoc />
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
    }
}
