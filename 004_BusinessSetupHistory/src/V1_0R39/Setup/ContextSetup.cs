/*
 * Describes one context within a group: beam delay, gains, skew, offsets, refracted angle, its
 * gates and the emitter and receiver element outputs, plus optional sizing curve and distance-gain
 * sizing setups. Equality first rejects on any mismatch in the three lists, which are compared in
 * order, and then checks the scalar fields. The hash code mixes only the ID, the sum-gain mode and
 * the three list counts, and contexts that Equals accepts share all of these.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R39.Setup.Calibration;
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using BusinessSetupHistory.V1_0R39.Setup.Outputs;
using Version = BusinessSetupHistory.V1_0R39.Setup.Version;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();
        public SizingCurveSetup SizingCurve;
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;

        public bool Equals(ContextSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
                return false;

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
                return false;

            if (!GateSetups.SequenceEqual(other.GateSetups))
                return false;

            // BeamDelay uses a looser fixed tolerance of 1e-4, ScanOffset and IndexOffset use the
            // two-argument form, and the rest use BusinessSetup.DoublePrecision. SumGain is
            // skipped when this side's mode is Auto, which after the mode check means both sides
            // are Auto. The static object.Equals lets SizingCurve and
            // DistanceGainSizingContextSetup be null on both sides.
            return (ID == other.ID &&
                    Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-4) &&
                    Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                    SumGainMode == other.SumGainMode &&
                    (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                    Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                    Equals(SizingCurve, other.SizingCurve) &&
                    Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
                    Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                    Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                    Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, BusinessSetup.DoublePrecision) &&
                    EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
                    ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups));
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the values by multiplying by 397 and XORing in unchecked arithmetic, so
                // overflow wraps instead of throwing. For example, ID 1 and mode value 0 give 397
                // before the list counts, which count as 0 for a null list, are mixed in.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ (EmitterElementOutputSetups == null ? 0 : EmitterElementOutputSetups.Count);
                hash = (hash * 397) ^ (ReceiverElementOutputSetups == null ? 0 : ReceiverElementOutputSetups.Count);
                return hash;
            }
        }
    }
}
