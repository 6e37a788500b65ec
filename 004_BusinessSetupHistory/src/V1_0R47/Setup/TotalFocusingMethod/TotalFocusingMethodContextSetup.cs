/*
 * Holds one total focusing method context: an identifier, scan and index offsets, a depth offset
 * interval, a gain offset and a sizing curve. It provides tolerance-based equality and the Clone
 * that the group setup uses when it copies its contexts.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        #region Fields

        public int Identifier;
	    public double ScanOffset;
	    public double IndexOffset;
	    public double DepthOffsetIntervalMin;
	    public double DepthOffsetIntervalMax;
	    public double GainOffset;
	    /// <summary>
	    /// Starts as a new curve, so a context is never created with a null SizingCurve; Clone
	    /// still copes if it is set to null later.
	    /// </summary>
	    public SizingCurveSetup SizingCurve = new SizingCurveSetup();

        #endregion

        #region Equatable

        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Identifier must match exactly, while each double uses Comparison's default
            // tolerance. SizingCurve goes through the null-safe static Equals, so two null curves
            // match.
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
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The exact-type check keeps a derived context from equalling a base one through this
            // overload.
            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        #endregion

        #region Clone

        /// <summary>
        /// Value fields are copied; the clone gets its own copy of the SizingCurve.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            var clone = (TotalFocusingMethodContextSetup)MemberwiseClone();
            clone.SizingCurve = SizingCurve?.Clone();
            return clone;
        }

        #endregion
    }
}
