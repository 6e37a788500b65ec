/*
 * Describes one context within a total focusing method group: an identifier, scan and index
 * offsets, a depth interval, a gain offset and a sizing curve. Equals checks Identifier exactly,
 * the doubles with Comparison.AreApproximatelyEqual and no explicit tolerance, and the sizing
 * curve through static object.Equals. The object overload needs the exact runtime type.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>
        /// MemberwiseClone copies the doubles, but the clone and the original share one SizingCurve
        /// instance, so a change to that curve through either one shows in both.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }

        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset) &&
                   Equals(SizingCurve, other.SizingCurve);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;
        /// <summary>
        /// Starts as a new, empty curve, so a freshly built instance has a non-null SizingCurve.
        /// </summary>
        public SizingCurveSetup SizingCurve = new SizingCurveSetup();
    }
}
