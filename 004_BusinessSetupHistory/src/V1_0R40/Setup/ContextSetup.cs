/*
 * Holds the settings of one beam within a group: delay, gain offset and sum gain, gates, sizing
 * curves, scan and index offsets, skew and refracted angles, and the element output lists for
 * emitting and receiving. Equals checks the three lists first, in list order. It then compares
 * numeric fields within tolerance and enums and nested setups exactly.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;    
    using BaseUtil.Net.Math;
    using BusinessSetupHistory.V1_0R40.Setup.Calibration;
    using BusinessSetupHistory.V1_0R40.Setup.Enums;
    using BusinessSetupHistory.V1_0R40.Setup.Outputs;

    public class ContextSetup : IEquatable<ContextSetup>
    {
        #region Members

        public uint ID;

        public double BeamDelay;

        public double GainOffset;

        public double SumGain;

        public SumGainMode SumGainMode;

        /// <summary>
        /// Order matters: Equals compares gates pairwise by list position through GateSetup.Equals.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();

        public double SkewAngle;

        public SizingCurveSetup SizingCurve;

        public double ScanOffset;

        public double IndexOffset;

        /// <summary>
        /// Compared pairwise in list order, like the receiver list below.
        /// </summary>
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();

        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        public double RefractedAngle;

        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;
        #endregion Members

        #region IEquatable

        public bool Equals(ContextSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Lists are checked before the scalar fields; a different count or any unequal pair
            // returns false at once.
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
            // BeamDelay uses an explicit tolerance of 1e-4, while the other doubles use the
            // AreApproximatelyEqual default. SumGainMode equality is tested before SumGain, and
            // SumGain counts only outside Auto. Example: both Auto with SumGain 2 and 9 still
            // match.
            return this.ID.Equals(other.ID)
              && this.BeamDelay.AreApproximatelyEqual(other.BeamDelay, 1e-4)
              && this.GainOffset.AreApproximatelyEqual(other.GainOffset)
              && this.SumGainMode == other.SumGainMode
              && (this.SumGainMode == SumGainMode.Auto || this.SumGain.AreApproximatelyEqual(other.SumGain))
              && this.SkewAngle.AreApproximatelyEqual(other.SkewAngle)
              && object.Equals(this.SizingCurve, other.SizingCurve)
              && object.Equals(this.DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup)
              && this.ScanOffset.AreApproximatelyEqual(other.ScanOffset)
              && this.IndexOffset.AreApproximatelyEqual(other.IndexOffset)
              && this.RefractedAngle.AreApproximatelyEqual(other.RefractedAngle)
              && this.EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups)
              && this.ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// The hash comes from the members compared exactly, so equal contexts hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets each multiply by 397 wrap on overflow instead of throwing in a
            // checked build. List counts are mixed in rather than list contents, since elements
            // compare with tolerance; equal lists always have equal counts, and a null list
            // contributes 0.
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

        #endregion IEquatable
    }
}
