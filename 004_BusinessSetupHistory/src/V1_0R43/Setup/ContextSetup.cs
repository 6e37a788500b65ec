/*
 * Describes one context inside a group: delays, gains, angles and offsets, plus its gates and its
 * emitter and receiver element outputs, with value equality over all of them. Equals compares the
 * three lists in order first, then the scalar and nested fields, using approximate comparison for
 * doubles. GetHashCode mixes only values that Equals matches exactly, so contexts it finds equal
 * get the same hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Calibration;
using BusinessSetupHistory.V1_0R43.Setup.Enums;
using BusinessSetupHistory.V1_0R43.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class ContextSetup:IEquatable<ContextSetup> {
        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();
        public double SkewAngle;
        public SizingCurveSetup SizingCurve;
        public double FocusingDepth;
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;

        public bool Equals(ContextSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }

            // The element output lists and the gate list are compared element by element in list
            // order; a different length or order ends the comparison early.
            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups)) return false;
            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups)) return false;
            if (!GateSetups.SequenceEqual(other.GateSetups)) return false;

            // BeamDelay passes 0.0001 as an extra argument, while the other doubles use the
            // two-argument overload. SumGain is read only when the mode is not Auto, and the mode
            // has been matched just before, so two Auto contexts with SumGain 2 and 9 are equal.
            // SizingCurve and DistanceGainSizingContextSetup go through the static object.Equals,
            // which treats two nulls as equal and one null as unequal.
            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 0.0001) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset) &&
                   SumGainMode == other.SumGainMode &&
                   (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain)) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle) &&
                   Equals(SizingCurve, other.SizingCurve) &&
                   Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle) &&
                   EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
                   ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups) &&
                   Comparison.AreApproximatelyEqual(FocusingDepth, other.FocusingDepth);
        }

        public override bool Equals(object other) {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// Combines ID, SumGainMode and the three list counts with multiply-by-397 and XOR.
        /// Unchecked lets the products wrap instead of throwing on overflow. Lists that compare
        /// equal have equal counts, so the hash agrees with Equals.
        /// </summary>
        public override int GetHashCode() {
            unchecked
            {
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
