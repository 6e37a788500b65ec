/*
 * Describes one context of a group: its delays, gains, skew angle, gates and optional
 * time-corrected gain curve. Equals compares these by value, with doubles within 1e-14 and gates
 * in list order, and GetHashCode mixes only fields that Equals compares exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R2.Setup.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create context setup element
    /// </summary>
    public class ContextSetup : IEquatable<ContextSetup>
    {
        #region Fields (Serialized)

        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        #endregion
        #region IEquatable implementation

        /// <summary>
        /// GateSetups is compared in list order, so contexts that differ only in their gates are unequal.
        /// </summary>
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

            // SumGain counts only when SumGainMode is not Auto; the modes are checked just before
            // it, so both sides share the mode. GateSetups passes when both lists are the same
            // reference, including both null, or when both are non-null and equal in order.
            return ((ID == other.ID) &&
                Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14) &&
                Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, 1e-14) &&
                (SumGainMode == other.SumGainMode) &&
                ((SumGainMode == SumGainMode.Auto) || (Comparison.AreApproximatelyEqual(SumGain, other.SumGain, 1e-14))) &&
                Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
                object.Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve));
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// Uses only ID, SumGainMode and the gate count, all of which match for equal contexts, so
        /// the tolerance-compared doubles cannot give equal objects different hashes. For ID 2, a
        /// mode hashing to 0 and one gate: 2*397 = 794, then 794*397 = 315218, XOR 1 gives 315219.
        /// </summary>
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
        #endregion
    }
}
