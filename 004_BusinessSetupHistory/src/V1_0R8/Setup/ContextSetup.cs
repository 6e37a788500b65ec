using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// Class to describe a <see cref="Context"/>.
    /// This class should only be used by the module that uses it. The functionalities outside the dll should not consider this class to define context.
    /// </summary>
    public class ContextSetup : System.IEquatable<ContextSetup>
    {
        /// <summary>
        /// Get the id.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Get the beam delay(us).
        /// </summary>
        public double BeamDelay;

        /// <summary>
        /// Get the gain offset(dB).
        /// </summary>
        public double GainOffset;

        /// <summary>
        /// Get the sum gain(dB).
        /// </summary>
        public double SumGain;

        /// <summary>
        /// Get the sum gain mode.
        /// </summary>
        public SumGainMode SumGainMode;

        /// <summary>
        /// The skew value ranging from -90 to 90 degrees that modifies the apparent position of
        /// the UT signal on the A-scan trace. This provokes an apparent inclination of the beam
        /// direction within the specimen.
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// Get the gates.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();

        /// <summary>
        /// Gain according to time curve setup.
        /// </summary>
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        /// <inheritdoc />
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

            // IDs must match exactly. SumGain counts only when the mode is not Auto. The modes are
            // already required to match, so Auto on one side means Auto on both. The gain curve is
            // checked last, once all the scalar fields agree.
            if (ID == other.ID &&
                Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                SumGainMode == other.SumGainMode &&
                (SumGainMode == SumGainMode.Auto ||
                 Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                (GateSetups == other.GateSetups ||
                 (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))))
            {
                // The static Equals treats two missing curves as equal and a curve missing on only
                // one side as unequal.
                return Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve);
            }

            return false;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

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
