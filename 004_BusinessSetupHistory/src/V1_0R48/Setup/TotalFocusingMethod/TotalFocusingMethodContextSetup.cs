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
            unchecked
            {
                // * binds tighter than ^, so each step is (hash*397) ^ field. SizingCurve is left
                // out, which a hash may do. Example: Identifier 1 and field hash 2 give 397^2 =
                // 399.
                var hashCode = Identifier * 397 ^ ScanOffset.GetHashCode();
                hashCode = hashCode * 397 ^ IndexOffset.GetHashCode();
                hashCode = hashCode * 397 ^ DepthOffsetIntervalMin.GetHashCode();
                hashCode = hashCode * 397 ^ DepthOffsetIntervalMax.GetHashCode();
                hashCode = hashCode * 397 ^ GainOffset.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Member-wise copy, so the SizingCurve instance is shared with the source.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
