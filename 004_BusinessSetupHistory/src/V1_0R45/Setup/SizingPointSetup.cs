/*
 * Stores one time/amplitude pair of a sizing curve and counts two pairs as equal when both
 * coordinates agree within the default tolerance of Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        /// <summary>
        /// Interval between signals (i.e. the bézier time parameter t)
        /// </summary>
        public double Time;

        /// <summary>
        /// Amplitude of the signal
        /// </summary>
        public double Value;

        public bool Equals(SizingPointSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // SizingCurveSetup relies on this equality when it compares its Points lists in order;
            // a null other returns false above rather than throwing.
            return Comparison.AreApproximatelyEqual(this.Time, other.Time)
                   && Comparison.AreApproximatelyEqual(this.Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
