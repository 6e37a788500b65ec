/*
 * Holds one context's identifier, scan and index offsets, a depth interval, a gain offset and a
 * sizing curve, and compares two contexts by value. Identifier must match exactly, the five
 * doubles go through Comparison.AreApproximatelyEqual without an explicit tolerance, and the curve
 * goes through SizingCurveSetup's Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;

        public double ScanOffset;

        public double IndexOffset;

        public double DepthOffsetIntervalMin;

        public double DepthOffsetIntervalMax;

        public double GainOffset;

        /// <summary>
        /// Starts as a new empty curve. Clone copies only this reference, so a clone and its
        /// original share one SizingCurveSetup and its Points list.
        /// </summary>
        public SizingCurveSetup SizingCurve = new SizingCurveSetup();

        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The two-argument Equals at the end is static object.Equals, so two null curves match
            // and a null curve against a non-null one does not.
            return Identifier == other.Identifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset)
                && Equals(SizingCurve, other.SizingCurve);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) 
                return false;
            if (ReferenceEquals(this, obj)) 
                return true;
            if (obj.GetType() != GetType()) 
                return false;

            return Equals((TotalFocusingMethodContextSetup) obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        public TotalFocusingMethodContextSetup Clone() => MemberwiseClone() as TotalFocusingMethodContextSetup;
    }
}
