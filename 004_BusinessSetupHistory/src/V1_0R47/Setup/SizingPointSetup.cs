/*
 * Holds one time/value point of a sizing curve. It is copied field by field and compared within
 * the library's default tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        public double Time;
        public double Value;

        #region Clone

        public SizingPointSetup Clone()
        {
            return new SizingPointSetup
            {
                Time = Time,
                Value = Value
            };
        }

        #endregion

        #region IEquatable

        public bool Equals(SizingPointSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Both coordinates must be close, and this uses the default-tolerance overload rather
            // than the explicit 1e-14 tolerance.
            return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Value, other.Value);
        }
        public override bool Equals(object obj) { return Equals(obj as SizingPointSetup); }
        public override int GetHashCode() { return 0; }

        #endregion
    }
}
