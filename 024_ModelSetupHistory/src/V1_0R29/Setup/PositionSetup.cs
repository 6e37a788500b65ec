/*
 * Holds a position value with its position type and reference axis. The value is compared with a
 * tolerance and the other two fields exactly.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;
    using BaseUtil.Net.Math;
    using Enums;

    public class PositionSetup : IEquatable<PositionSetup>
    {
        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;

        public bool Equals(PositionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Value uses Comparison.AreApproximatelyEqual rather than ==, so two slightly
            // different doubles can still match. Type and ReferenceAxisType must match exactly.
            return Comparison.AreApproximatelyEqual(Value, other.Value) && Type == other.Type &&
                ReferenceAxisType == other.ReferenceAxisType;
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
            return new PositionSetup()
            {
                Value = Value, Type = Type, ReferenceAxisType = ReferenceAxisType,
            };
        }
    }
}
