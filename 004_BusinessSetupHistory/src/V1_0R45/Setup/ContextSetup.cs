/*
 * Describes one context within a group: its beam delay, gains, angles, offsets, gates, sizing
 * curves and emitter and receiver element outputs. Equals checks the three ordered lists first and
 * returns early on a mismatch, then compares identity, enum and tolerant numeric fields.
 * GetHashCode mixes only fields that Equals compares exactly, so equal contexts always hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Calibration;
using BusinessSetupHistory.V1_0R45.Setup.Enums;
using BusinessSetupHistory.V1_0R45.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public class ContextSetup : IEquatable<ContextSetup>
    {
        [XmlAttribute]
        public uint ID;

        [XmlAttribute]
        public double BeamDelay;

        [XmlAttribute]
        public double GainOffset;

        /// <summary>
        /// Kept non-null by the initializer because Equals passes it to SequenceEqual, which throws
        /// on a null source. Gate order is significant.
        /// </summary>
        public List<GateSetup> GateSetups=new List<GateSetup>();

        [XmlAttribute]
        public double SumGain;

        /// <summary>
        /// When this is Auto on both contexts, SumGain is excluded from Equals.
        /// </summary>
        [XmlAttribute]
        public SumGainMode SumGainMode;

        [XmlAttribute]
        public double SkewAngle;

        public SizingCurveSetup SizingCurve;

        [XmlAttribute]
        public double FocusingDepth;
        
        [XmlAttribute]
        public double ScanOffset;

        [XmlAttribute]
        public double IndexOffset;

        [XmlAttribute]
        public double RefractedAngle;

        public List<ElementOutputSetup> EmitterElementOutputSetups=new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups=new List<ElementOutputSetup>();
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;

        /// <summary>
        /// The list checks come first so a mismatch exits early. Each SequenceEqual fails on
        /// differing counts and otherwise compares elements in order with the element type's
        /// Equals.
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
            
            // BeamDelay passes an explicit 0.0001 tolerance to the comparison, while the other
            // doubles use the library default. SizingCurve and DistanceGainSizingContextSetup go
            // through static object.Equals, so two nulls match and a single null does not.
            // SumGainMode must match before the Auto test, so both sides share the mode.
            return ID == other.ID
                && Comparison.AreApproximatelyEqual(this.BeamDelay, other.BeamDelay,0.0001)
                && Comparison.AreApproximatelyEqual(this.GainOffset, other.GainOffset)
                && SumGainMode == other.SumGainMode
                && (SumGainMode == SumGainMode.Auto ||  Comparison.AreApproximatelyEqual( SumGain , other.SumGain))
                && Comparison.AreApproximatelyEqual(this.SkewAngle, other.SkewAngle)
                && Equals(this.SizingCurve, other.SizingCurve)
                && Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup)
                && Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset)
                && Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset)
                && Comparison.AreApproximatelyEqual(this.RefractedAngle, other.RefractedAngle)
                && this.EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups)
                && this.ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups)
                && Comparison.AreApproximatelyEqual(FocusingDepth,other.FocusingDepth);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes in ID, the three list lengths and SumGainMode using
                // multiply-by-397-then-XOR, and unchecked lets overflow wrap. Counts stand in for
                // list contents because equal sequences have equal lengths. For example, ID 3 with
                // no gates gives 3*397 ^ 0 = 1191 before the mode is mixed in.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                hash = (hash * 397) ^ (EmitterElementOutputSetups == null ? 0 : EmitterElementOutputSetups.Count);
                hash = (hash * 397) ^ (ReceiverElementOutputSetups == null ? 0 : ReceiverElementOutputSetups.Count);
                return hash;
            }
        }
    }
}
