/*
 * A single time/value point of a sizing curve. Both coordinates are matched with
 * AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;
namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        public double Time;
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

            return Time.AreApproximatelyEqual(other.Time) &&
                   Value.AreApproximatelyEqual(other.Value);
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
