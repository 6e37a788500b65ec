/*
 * Describes a position as a numeric value with a position type and a reference axis, comparing the
 * value approximately.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R34.Setup.Enums;


namespace ModelSetupHistory.V1_0R34.Setup
{
    public class PositionSetup: System.IEquatable<PositionSetup>
    {
        /// <summary>
        /// Value goes through Comparison.AreApproximatelyEqual instead of ==, while both enum-like
        /// fields must match exactly.
        /// </summary>
        public bool Equals(PositionSetup other)
        {
            // A null other is never equal.
            return other != null && Comparison.AreApproximatelyEqual(Value, other.Value) && Type == other.Type && ReferenceAxisType == other.ReferenceAxisType;
        }

        public override bool Equals(object other)
        {
            return Equals(other as PositionSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public PositionSetup Clone()
        {
            // Copies the three fields one to one, the same set that Equals compares.
            return new PositionSetup
            {
                Value = Value,
                Type = Type,
                ReferenceAxisType = ReferenceAxisType
            };
        }

        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;
    }
}
