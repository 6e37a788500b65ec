/*
 * Holds one time and value point of a sizing curve. Both coordinates are matched within the
 * default tolerance of Comparison.AreApproximatelyEqual.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-09-22.
    /// </summary>
    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        public double Time;
        public double Value;

        public bool Equals(SizingPointSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // The && short-circuits, so Value is compared only after Time has matched.
            return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingPointSetup);
        }

        public override int GetHashCode()
        {
            // Suppresses resharper warning.
            return base.GetHashCode();
        }
    }
}
