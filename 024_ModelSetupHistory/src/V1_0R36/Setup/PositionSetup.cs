/*
 * Describes a position as a number with its kind and its reference axis, compared with a tolerance
 * on the number.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R36.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class PositionSetup : IEquatable<PositionSetup>
    {
        public double Value;

        public PositionType Type;

        public AxisType ReferenceAxisType;

        public bool Equals(PositionSetup other)
        {
            // Value goes through Comparison.AreApproximatelyEqual while both enums must match
            // exactly. There is no same-instance shortcut, so even a self-compare runs all three
            // checks.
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
            return new PositionSetup
            {
                Value = Value,
                Type = Type,
                ReferenceAxisType = ReferenceAxisType
            };
        }
    }
}
