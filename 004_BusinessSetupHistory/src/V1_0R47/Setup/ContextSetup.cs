/*
 * Holds one context's setup: its gates, its emitter and receiver element outputs, and its scalar
 * beam values, all compared by value. Equals first checks the three lists element by element in
 * order, then the scalar fields, most of them within a tolerance of 1e-14. GetHashCode mixes only
 * list counts and fields that Equals compares exactly, so instances that Equals accepts share a
 * hash.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Calibration;
using BusinessSetupHistory.V1_0R47.Setup.Enums;
using BusinessSetupHistory.V1_0R47.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Context setup
    /// </summary>
    public class ContextSetup : System.IEquatable<ContextSetup>
    {
        /// <summary>
        /// <para></para>
        /// Set used most of the time <para></para>
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();
        
        /// <summary>
        /// Equals compares these in order, so the same outputs in a different order make two
        /// contexts unequal.
        /// </summary>
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();
        
        public uint ID;
        
        /// <summary>
        /// <para></para>
        ///  Definition of the beam delay, [-10us to 100us]. <para></para>
        /// </summary>
        public double BeamDelay;
        
        /// <summary>
        /// <para></para>
        /// Definition of the gain offset of the context [0.0 to 110.0]. <para></para>
        /// </summary>
        public double GainOffset;
        
        /// <summary>
        /// Takes part in equality only when SumGainMode is not Auto.
        /// </summary>
        public double SumGain;
        
        /// <summary>
        /// <para></para>
        /// Define the sum gain mode.
        /// If using <see cref="SumGainMode.Manual"/>, sumGain value will be used. <para></para>
        /// </summary>
        public SumGainMode SumGainMode;
        
        /// <summary>
        /// <para></para>
        /// [-90.0 to 90.0] Definition of the skew angle of the context. <para></para>
        /// </summary>
        public double SkewAngle;
        
        public SizingCurveSetup SizingCurve;
        
        public double FocusingDepth;
        
        public double ScanOffset;
        
        public double IndexOffset;
        
        public double RefractedAngle;
        
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;

        /// <summary>
        /// Returns false at the first list mismatch, before any scalar is checked; list elements
        /// are compared with their own Equals.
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

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
            {
                return false;
            }

            if (!GateSetups.SequenceEqual(other.GateSetups))
            {
                return false;
            }

           // BeamDelay is matched within 0.0001, much looser than the 1e-14 used for the other
           // doubles, so delays of 1.00000 and 1.00005 count as equal. SumGain is skipped under
           // Auto, so two Auto contexts with different SumGain values are equal. SizingCurve and
           // DistanceGainSizingContextSetup go through the static object.Equals, which treats two
           // nulls as equal and one null as unequal.
           return ID == other.ID &&
                  Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 0.0001) &&
                  Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, 0.00000000000001) &&
                  SumGainMode == other.SumGainMode &&
                  (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, 0.00000000000001)) &&
                  Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 0.00000000000001) &&
                  Equals(SizingCurve, other.SizingCurve) &&
                  Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
                  Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 0.00000000000001) &&
                  Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 0.00000000000001) &&
                  Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, 0.00000000000001) &&
                  EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
                  ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups) &&
                  Comparison.AreApproximatelyEqual(FocusingDepth, other.FocusingDepth, 0.00000000000001);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// Uses only values that Equals compares exactly; list counts qualify because SequenceEqual
        /// fails when the counts differ.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 steps wrap on overflow instead of throwing.
            unchecked
            {
                var hash = (GateSetups == null ? 0 : GateSetups.Count);
                // Example: 2 gates, 1 emitter and 1 receiver give 2, then 2*397 XOR 1 = 795, then
                // 795*397 XOR 1 = 315614, before ID and SumGainMode are mixed in.
                hash = (hash * 397) ^ (EmitterElementOutputSetups == null ? 0 : EmitterElementOutputSetups.Count);
                hash = (hash * 397) ^ (ReceiverElementOutputSetups == null ? 0 : ReceiverElementOutputSetups.Count);
                hash = (hash * 397) ^ ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                return hash;
            }
        }
    }
}
