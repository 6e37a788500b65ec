/*
 * Stores a position value with its type and reference axis.
 */
using ModelSetupHistory.V1_0R21.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R21.Setup
{
    public class PositionSetup : IEquatable<PositionSetup>
    {
        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;

        public bool Equals(PositionSetup other)
        {
            // Value uses exact ==, so a NaN value never matches, not even the same instance, since
            // there is no reference shortcut. Values that differ only by rounding are also
            // unequal.
            return other != null && Value == other.Value
                   && Type == other.Type
                   && ReferenceAxisType == other.ReferenceAxisType;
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
