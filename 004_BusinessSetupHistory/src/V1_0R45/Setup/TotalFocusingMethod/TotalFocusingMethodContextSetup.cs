using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.TotalFocusingMethod
{
    /// <summary>
    /// One TFM block, positioned along the scan and index axes, with its depth interval, gain
    /// offset and sizing curve.
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>
        /// Unique identifier that reference the TFM bloc/context
        /// The usage is for backward compatibility with existing UT/PAUT code
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Absolute positioning of this TFM bloc along the scan axis
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Absolute positioning of this TFM bloc along the index axis
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Minimum value of the computed area interval along the depth (in mm)
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Maximum value of the computed area interval along the depth (in mm)
        /// </summary>
        public double DepthOffsetIntervalMax;

        public double GainOffset;

        /// <summary>
        /// Point/tim dependant gain curves attributed to the current TFM block
        /// </summary>
        public SizingCurveSetup SizingCurve = new SizingCurveSetup();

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

            // The numeric fields use the default tolerance of Comparison.AreApproximatelyEqual.
            // SizingCurve goes through object.Equals, so two null curves match.
            return this.Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset)
                   && Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(this.GainOffset, other.GainOffset)
                   && object.Equals(this.SizingCurve, other.SizingCurve);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            // The type check above guarantees this cast succeeds.
            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// The doubles are copied, but the SizingCurve instance is shared, so editing its points
        /// through the clone changes the original as well.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
