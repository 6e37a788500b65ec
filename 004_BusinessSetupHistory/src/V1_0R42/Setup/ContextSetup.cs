/*
 * Describes one context within a group: its gates, its emitter and receiver element outputs, beam
 * delay, gains, skew, offsets, refracted angle and optional sizing setups. Equals compares the
 * three lists element by element before the scalar fields. GetHashCode is built only from values
 * that Equals compares exactly.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R42.Setup.Calibration;
using BusinessSetupHistory.V1_0R42.Setup.Enums;
using BusinessSetupHistory.V1_0R42.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        /// <summary>
        /// Optional; Equals compares it through static object.Equals, so two nulls match.
        /// </summary>
        public SizingCurveSetup SizingCurve;
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;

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

            // Each list check returns early. SequenceEqual also fails when the lengths differ.
            if (!this.EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
            {
                return false;
            }
            if (!this.ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
            {
                return false;
            }

            if (!this.GateSetups.SequenceEqual(other.GateSetups))
            {
                return false;
            }

            // BeamDelay uses a fixed tolerance of 0.0001 instead of BusinessSetup.DoublePrecision.
            // SumGain matters only when SumGainMode is not Auto, and since the modes must already
            // be equal, both sides are then in the same mode. DistanceGainSizingContextSetup also
            // goes through static object.Equals.
            return this.ID == other.ID &&
                Comparison.AreApproximatelyEqual(this.BeamDelay, other.BeamDelay, 0.0001) &&
                Comparison.AreApproximatelyEqual(this.GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                this.SumGainMode == other.SumGainMode &&
                (this.SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                Comparison.AreApproximatelyEqual(this.SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                Equals(this.SizingCurve, other.SizingCurve) &&
                Equals(this.DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
                Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.RefractedAngle, other.RefractedAngle, BusinessSetup.DoublePrecision) &&
                this.EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
                this.ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups);
        }

        /// <summary>
        /// Arguments that are not a ContextSetup become null through as and give false.
        /// </summary>
        public override bool Equals(Object other)
        {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// Equal objects hash alike, because matching lists have equal counts and ID and
        /// SumGainMode are compared exactly. Each step multiplies by 397 and XORs in the next value
        /// inside unchecked, so overflow wraps. With 2 gates and 1 emitter output, the hash goes 2,
        /// then 2 * 397 ^ 1 = 795.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ (EmitterElementOutputSetups == null ? 0 : EmitterElementOutputSetups.Count);
                hash = (hash * 397) ^ (ReceiverElementOutputSetups == null ? 0 : ReceiverElementOutputSetups.Count);
                hash = (hash * 397) ^ ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                return hash;
            }
        }
    }
}
