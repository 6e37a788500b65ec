/*
 * Describes one inspection context inside a group: beam delay, gain offset and summed gain, skew
 * and refracted angles, scan and index offsets, focusing depth, sizing curves, its gates, and its
 * emitter and receiver element outputs. Equals first rejects any mismatch in the lists, compared
 * in order, and then checks the ID, the modes and the doubles within tolerance. GetHashCode uses
 * only the ID, SumGainMode and the list counts. Contexts that are equal under Equals share all
 * three, so they still hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R49.Setup.Calibration;
using BusinessSetupHistory.V1_0R49.Setup.Enums;
using BusinessSetupHistory.V1_0R49.Setup.Outputs;
using static BusinessSetupHistory.V1_0R49.Setup.BusinessSetup;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    /// <summary>Setup interface for Context specific elements</summary>
    public class ContextSetup : IEquatable<ContextSetup>
    {
        #region Class members

        /// <summary>ID of the inspection context stored by the Setup</summary>
        public uint ID;

        /// <summary>Delay to add on the beams of this context</summary>
        public double BeamDelay;

        public double GainOffset;
        /// <summary>
        /// Equals compares SumGain only when SumGainMode is not Auto.
        /// </summary>
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public SizingCurveSetup SizingCurve;
        public double FocusingDepth;
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;

        /// <summary> List of gates enabled in the setup </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();

        /// <summary> List of emitter element outputs </summary>
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary> List of receiver element outputs </summary>
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary> Distance Gain Size Context </summary>
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;

        #endregion

        #region Comparison

        public bool Equals(ContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The three lists are compared element by element and in order, so a list with the
            // same items in a different order counts as different.
            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
                return false;

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
                return false;

            if (!GateSetups.SequenceEqual(other.GateSetups))
                return false;

            // BeamDelay uses a looser fixed tolerance of 1e-4 instead of DoublePrecision.
            bool ret = this.ID == other.ID &&
                       Comparison.AreApproximatelyEqual(this.BeamDelay, other.BeamDelay, 1e-4) &&
                       Comparison.AreApproximatelyEqual(this.GainOffset, other.GainOffset, DoublePrecision) &&
                       this.SumGainMode == other.SumGainMode;

            // Only this side's mode is tested, but the line above already requires both modes to
            // match, so skipping SumGain applies to both sides alike.
            if (this.SumGainMode != SumGainMode.Auto)
            {
                ret &= Comparison.AreApproximatelyEqual(this.SumGain, other.SumGain, DoublePrecision);
            }

            // SizingCurve and DistanceGainSizingContextSetup go through static object.Equals, so
            // two nulls compare equal.
            return ret && Comparison.AreApproximatelyEqual(this.SkewAngle, other.SkewAngle, DoublePrecision) &&
                   Equals(this.SizingCurve, other.SizingCurve) &&
                   Equals(this.DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
                   Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(this.RefractedAngle, other.RefractedAngle, DoublePrecision) &&
                   this.EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
                   this.ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups) &&
                   Comparison.AreApproximatelyEqual(this.FocusingDepth, other.FocusingDepth, DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: ID 2 and a SumGainMode whose underlying value is 1 give (2*397)^1 = 795
                // before the counts are folded in. Because of unchecked, the multiplications wrap
                // around instead of throwing.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                // A null list adds 0 instead of throwing.
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ (EmitterElementOutputSetups == null ? 0 : EmitterElementOutputSetups.Count);
                hash = (hash * 397) ^ (ReceiverElementOutputSetups == null ? 0 : ReceiverElementOutputSetups.Count);
                return hash;
            }
        }

        #endregion
    }
}
