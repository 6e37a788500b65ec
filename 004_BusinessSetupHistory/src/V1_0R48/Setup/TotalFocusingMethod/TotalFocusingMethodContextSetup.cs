using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Per-context corrections within a group: scan and index offsets, depth interval corrections,
    /// gain offset and a sizing curve.
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>
        /// TFM context identifier
        /// </summary>
        public int Identifier;

        /// <summary>
        /// TFM context correction in scan direction (mm)
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// TFM context correction in index direction (mm)
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// TFM context correction to minimum ZOI depth correction (mm)
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// TFM context correction to maximum ZOI depth correction (mm)
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <summary>
        /// TFM context gain correction (dB)
        /// </summary>
        public double GainOffset;

        /// <summary>
        /// Sizing curve of phase coherence result.
        /// </summary>
        public SizingCurveSetup SizingCurve = new SizingCurveSetup();

        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Doubles use the call's default tolerance. Static Equals makes two null sizing curves
            // equal.
            return Identifier == other.Identifier && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset) && Equals(SizingCurve, other.SizingCurve);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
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

            return Equals((TotalFocusingMethodContextSetup) obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// Member-wise copy, with its own copy of the SizingCurve.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            var clone = MemberwiseClone() as TotalFocusingMethodContextSetup;
            clone.SizingCurve = SizingCurve?.Clone();
            return clone;
        }
    }
}
