/*
 * Holds one context's beam, gain, angle and offset values with its gate list and gain curve, and
 * defines value equality over them. Equals compares the doubles within tolerances. GetHashCode
 * uses only the gate count, ID and SumGainMode, which Equals matches exactly, so contexts that are
 * equal always hash alike.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R15.Setup.Enums;

namespace BusinessSetupHistory.V1_0R15.Setup
{
    public class ContextSetup : System.IEquatable<ContextSetup>
    {
        #region Fields

        /// <summary>
        /// Starts empty but may be set to null; Equals and GetHashCode both accept a null list, and
        /// a null list matches only another null list.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();

        public uint ID;

        public double BeamDelay;

        public double GainOffset;

        public double SumGain;

        public SumGainMode SumGainMode;

        public double SkewAngle;

        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        public double ScanOffset;

        public double IndexOffset;

        public double RefractedAngle;

        #endregion

        #region IEquatable Implement

        /// <summary>
        /// Null gives false and the same instance gives true. SumGainMode must match before SumGain
        /// is looked at. The gate lists match when they are the same reference, when both are null,
        /// or when they have equal length and each pair is equal under the gate type's default
        /// equality.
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

            // SumGain is ignored when both modes are Auto. ScanOffset and IndexOffset use
            // Comparison's default tolerance instead of DoublePrecision. TimeCorrectedGainCurve
            // goes through static Equals, so two nulls are equal. GateSetups are compared in list
            // order.
            return (ID == other.ID && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision)
                    && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) && SumGainMode == other.SumGainMode &&
                    (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision))
                    && (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups)))
                    && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) && Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve)
                    && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                    && Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, BusinessSetup.DoublePrecision));
        }
        #endregion

        #region Object Overrides

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Example: two gates and ID 5 give 2, then (2 * 397) ^ 5 = 799 before SumGainMode
                // is mixed in; unchecked lets the multiplications wrap instead of throwing.
                var hash = (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                return hash;
            }
        }


        #endregion
    }
}
