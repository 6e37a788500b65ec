using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Context setup.
    /// </summary>
    public class ContextSetup : System.IEquatable<ContextSetup>
    {
        public uint ID;

        /// <summary>
        /// Gets or sets delay between applying focal law and firing event.
        /// </summary>
        public double BeamDelay;

        /// <summary>
        /// Gets or sets the gain offset.
        /// </summary>
        public double GainOffset;

        /// <summary>
        /// Gets or sets the sum gain.
        /// </summary>
        public double SumGain;

        /// <summary>
        /// Gets or sets the sum gain mode.
        /// </summary>
        public SumGainMode SumGainMode;

        /// <summary>
        /// Gets or sets the skew angle.
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// Gets or sets the time-corrected gain (TCG) curve.
        /// </summary>
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        public List<GateSetup> GateSetups = new List<GateSetup>();

        /// <summary>
        /// Returns a value indicating if <see cref="other"/> is equal to this <see cref="ContextSetup"/>.
        /// </summary>
        public bool Equals(ContextSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // ID must match exactly, and the doubles are compared within
            // BusinessSetup.DoublePrecision. SumGain is ignored when SumGainMode is Auto, because
            // the modes must already be equal. TimeCorrectedGainCurve goes through object.Equals,
            // so two null curves count as equal.
            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                   SumGainMode == other.SumGainMode &&
                   (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                   object.Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve) &&
                   (GateSetups == other.GateSetups ||
                    (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups)));
        }

        public override bool Equals(object other) { return Equals(other as ContextSetup); }
        public override int GetHashCode() { return unchecked((((ID.GetHashCode() * 397) ^ SumGainMode.GetHashCode()) * 397) ^ (GateSetups == null ? 0 : GateSetups.Count)); }
    }
}
