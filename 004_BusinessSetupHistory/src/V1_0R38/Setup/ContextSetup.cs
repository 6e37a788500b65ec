/*
 * Describes one context: its gates, its emitter and receiver element outputs, and per-context beam
 * values such as delay, gain offset, skew, scan and index offsets and refracted angle. Equals
 * first requires the three child lists to match element by element in order. It then compares the
 * identifier and enums exactly and the doubles approximately, mostly with
 * BusinessSetup.DoublePrecision. The hash code mixes only the list counts, the ID and SumGainMode,
 * which contexts that are equal always share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Calibration;
using BusinessSetupHistory.V1_0R38.Setup.Enums;
using BusinessSetupHistory.V1_0R38.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        /// <summary>
        /// Order matters: Equals compares gates pairwise by position through GateSetup.Equals.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();

        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();

        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// Identifier
        /// </summary>
        public UInt32 ID;

        /// <summary>
        /// [ns]
        /// </summary>
        public double BeamDelay;

        /// <summary>
        /// [dB]
        /// </summary>
        public double GainOffset;

        /// <summary>
        /// [dB]
        /// </summary>
        public double SumGain;

        /// <summary>
        /// When this is Auto, SumGain is not compared. The modes must already match, so two Auto
        /// contexts with SumGain 3 dB and 6 dB are still equal.
        /// </summary>
        public SumGainMode SumGainMode;

        /// <summary>
        /// [°]
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// Sizing curve correction
        /// </summary>
        public SizingCurveSetup SizingCurve;

        /// <summary>
        /// [mm]
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// [mm]
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// [°]
        /// </summary>
        public double RefractedAngle;

        /// <summary>
        /// Compared with static object.Equals, so two nulls count as equal and a null against a
        /// non-null value does not.
        /// </summary>
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;

        #region IEquatable
        /// <summary>
        /// ScanOffset and IndexOffset are compared with the comparison helper's default tolerance
        /// rather than BusinessSetup.DoublePrecision.
        /// </summary>
        public bool Equals(ContextSetup other)
        {
            // Check for null reference
            if (other is null) return false;

            // Check for same reference
            if (ReferenceEquals(this, other)) return true;

            // Check for child relative equality
            if (!this.EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups)) return false;
            if (!this.ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups)) return false;
            if (!this.GateSetups.SequenceEqual(other.GateSetups)) return false;

            // Check for relative equality
            if (this.ID == other.ID &&
                Comparison.AreApproximatelyEqual(this.BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                this.SumGainMode == other.SumGainMode &&
                ((this.SumGainMode == SumGainMode.Auto) || Comparison.AreApproximatelyEqual(this.SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                Comparison.AreApproximatelyEqual(this.SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                Equals(this.SizingCurve, other.SizingCurve) &&
                Equals(this.DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
                Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset) &&
                Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset) &&
                Comparison.AreApproximatelyEqual(this.RefractedAngle, other.RefractedAngle, BusinessSetup.DoublePrecision) &&
                this.EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
                this.ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
            {
                return true;
            }

            // If none conditions are true, then the comparisons result works as false
            return false;
        }

        /// <summary>
        /// Any argument that is not a ContextSetup, including null, becomes null through as and
        /// yields false.
        /// </summary>
        public override bool Equals(object other) => Equals(other as ContextSetup);

        /// <summary>
        /// Hashing the list counts keeps equal contexts on equal hashes, since SequenceEqual
        /// already forced those counts to match. A null list hashes as count 0, and unchecked lets
        /// the repeated multiplications by 397 wrap instead of throwing.
        /// </summary>
        public override int GetHashCode() => unchecked(((((((((GateSetups == null ? 0 : GateSetups.Count) * 397) ^ (EmitterElementOutputSetups == null ? 0 : EmitterElementOutputSetups.Count)) * 397) ^ (ReceiverElementOutputSetups == null ? 0 : ReceiverElementOutputSetups.Count)) * 397) ^ ID.GetHashCode()) * 397) ^ SumGainMode.GetHashCode());
        #endregion
    }
}
