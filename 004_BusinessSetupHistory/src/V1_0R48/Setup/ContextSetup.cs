/*
 * Holds one context's beam parameters, its gate list and its emitter and receiver element output
 * lists, and defines value equality over all of them. Equals first rejects on any difference in
 * the three lists, then checks the scalar fields, mostly through Comparison.AreApproximatelyEqual,
 * and checks the nested sizing objects through their own Equals. GetHashCode draws only on values
 * that Equals compares exactly, so contexts that compare equal also hash equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Calibration;
using BusinessSetupHistory.V1_0R48.Setup.Enums;
using BusinessSetupHistory.V1_0R48.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        #region Constructors

        /// <summary>
        /// Creates the three lists empty, and Equals calls SequenceEqual on them with no null
        /// check, so they must stay non-null. SizingCurve and DistanceGainSizingContextSetup start
        /// null.
        /// </summary>
        public ContextSetup()
        {
            GateSetups = new List<GateSetup>();
            EmitterElementOutputSetups = new List<ElementOutputSetup>();
            ReceiverElementOutputSetups = new List<ElementOutputSetup>();
        }

        #endregion

        #region Members

        /// <summary>
        ///   Gets or sets context identifier, unique per context across all groups within a given xml file
        /// </summary>
        public uint ID;

        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public SizingCurveSetup SizingCurve;
        public double FocusingDepth;
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;

        /// <summary>
        ///   Gets gate configurations.
        /// </summary>
        public List<GateSetup> GateSetups;

        /// <summary>
        ///   Gets emitter element output list to return for the given context.
        /// </summary>
        public List<ElementOutputSetup> EmitterElementOutputSetups;

        /// <summary>
        ///   Gets receiver element output list to return for the given context.
        /// </summary>
        public List<ElementOutputSetup> ReceiverElementOutputSetups;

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

            // Compare emitter element output setup collections
            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
            {
                return false;
            }

            // Compare receiver element output setup collections
            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
            {
                return false;
            }
            // Gate lists must hold equal gates in the same order, so the same gates in a different
            // order compare unequal.
            if (!GateSetups.SequenceEqual(other.GateSetups))
            {
                return false;
            }
            // BeamDelay is compared with a tolerance of 0.0001, while the other doubles use 1e-14.
            // SumGain is checked only when the modes match and are not Auto, so two Auto contexts
            // with different SumGain values compare equal. The object.Equals calls on SizingCurve
            // and DistanceGainSizingContextSetup treat two nulls as equal and a single null as
            // unequal.
            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 0.0001) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, 1e-14) &&
                   SumGainMode == other.SumGainMode &&
                   (SumGainMode == SumGainMode.Auto ||
                    Comparison.AreApproximatelyEqual(SumGain, other.SumGain, 1e-14)) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                   Equals(SizingCurve, other.SizingCurve) &&
                   Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, 1e-14) &&
                   EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
                   ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups) &&
                   Comparison.AreApproximatelyEqual(FocusingDepth, other.FocusingDepth, 1e-14);
        }

        /// <summary>
        /// The as-cast yields null for any other type, and the typed Equals turns that null into
        /// false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }


        /// <summary>
        /// Combines ID, the mode and the three list counts by multiplying by 397 and XORing in the
        /// next value, and unchecked lets the products wrap instead of throwing. Lists that pass
        /// SequenceEqual have equal counts, so equal contexts get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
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

        #endregion
    }
}
