/*
 * Holds the settings of one context in a group: its gates, emitter and receiver element outputs,
 * beam delay, gains, skew and refracted angles, offsets, focusing depth and sizing curves.
 * Equality checks the three lists in order first and then the scalars. The hash mixes only fields
 * that equality compares exactly, so equal contexts always get equal hash codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Calibration;
using BusinessSetupHistory.V1_0R46.Setup.Enums;
using BusinessSetupHistory.V1_0R46.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        /// <summary>
        /// The sizing curve and the distance gain sizing setup are null by default. Equality
        /// compares them through the static object.Equals, so two nulls match.
        /// </summary>
        public SizingCurveSetup SizingCurve;
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;
        public double FocusingDepth;
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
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

            // Element outputs and gates are compared in order with each element's Equals. A
            // different count or order returns false before any scalar is looked at.
            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
            {
                return false;
            }

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
            {
                return false;
            }

            if (!GateSetups.SequenceEqual(other.GateSetups))
            {
                return false;
            }

            // BeamDelay uses the looser tolerance of 1e-4, and the other doubles use
            // BusinessSetup.DoublePrecision. SumGain counts only when SumGainMode is not Auto: two
            // Auto contexts with sum gains 10 and 12 still match.
            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-4) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                   SumGainMode == other.SumGainMode &&
                   ((SumGainMode == SumGainMode.Auto) || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                   Equals(SizingCurve, other.SizingCurve) &&
                   Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, BusinessSetup.DoublePrecision) &&
                   EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
                   ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups) &&
                   Comparison.AreApproximatelyEqual(FocusingDepth, other.FocusingDepth, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            var p = other as ContextSetup;
            return Equals(p);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply and xor wrap on overflow instead of throwing in a build
            // that checks arithmetic.
            unchecked
            {
                var hash = ID.GetHashCode();
                // Lists add only their counts, which equal contexts share because SequenceEqual
                // demands the same length, and a null list adds 0. For example, ID 2 with one gate
                // gives 2 * 397 = 794, then 794 ^ 1 = 795.
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ (EmitterElementOutputSetups == null ? 0 : EmitterElementOutputSetups.Count);
                hash = (hash * 397) ^ (ReceiverElementOutputSetups == null ? 0 : ReceiverElementOutputSetups.Count);
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                return hash;
            }
        }
    }
}
