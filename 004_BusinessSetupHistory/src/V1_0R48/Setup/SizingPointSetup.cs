/*
 * A single time and value point of a sizing curve. It is copied by Clone and compared on both
 * coordinates with the two-argument Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        public double Time;
        public double Value;

        #region Public methods

        public SizingPointSetup Clone()
        {
            return new SizingPointSetup { Time = Time, Value = Value };
        }

        public bool Equals(SizingPointSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Time, other.Time) &&
                   Comparison.AreApproximatelyEqual(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingPointSetup);
        }

        /// <summary>
        /// The constant hash agrees with the approximate Equals for every pair of points.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        #endregion
    }
}
