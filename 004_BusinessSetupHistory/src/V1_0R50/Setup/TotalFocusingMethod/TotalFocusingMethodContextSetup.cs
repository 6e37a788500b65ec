using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R50.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Saved offsets and sizing curve of one context in a TFM context group. Identifier is compared
    /// exactly, and the offsets with the default Comparison tolerance.
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>
        /// Gets or sets the unique identifier (a positive integer).
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Gets or sets the scan offset.
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Gets or sets the index offset.
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Gets or sets the depth offset interval (point A).
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Gets or sets the depth offset interval (point B).
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <summary>
        /// Gets or sets the gain offset.
        /// </summary>
        public double GainOffset;

        /// <summary>
        /// Gets or sets the sizing curve.
        /// </summary>
        public SizingCurveSetup SizingCurve = new SizingCurveSetup();

        /// <summary>
        /// Returns a value indicating whether the current instance is equal to another.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// A value indicating whether the object are equal.
        /// </returns>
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

            // SizingCurve goes through static Equals, so two null curves are equal and a null
            // curve never equals a non-null one.
            return Identifier == other.Identifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset)
                && Equals(SizingCurve, other.SizingCurve);
        }

        /// <summary>
        /// Returns a value indicating whether the current instance is equal to another.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        /// A value indicating whether the object are equal.
        /// </returns>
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

            // The type must match exactly, so a derived instance never equals a base instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((TotalFocusingMethodContextSetup)obj);
        }

        /// <summary>
        /// Provides the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// Clone the context.
        /// </summary>
        /// <returns>TfmHistoryContextSetup.</returns>
        public TotalFocusingMethodContextSetup Clone()
        {
            // Value fields are copied, and the clone gets its own copy of the SizingCurve, so
            // editing the clone's curve leaves the source's curve as it is.
            var clone = this.MemberwiseClone() as TotalFocusingMethodContextSetup;
            clone.SizingCurve = this.SizingCurve?.Clone();
            return clone;
        }
    }
}
