/*
 * Holds a position value with its kind and reference axis, compared and copied field by field.
 */
using System;
using ModelSetupHistory.V1_0R17.Setup.Enums;

namespace ModelSetupHistory.V1_0R17.Setup
{
    public class PositionSetup : IEquatable<PositionSetup>
    {
        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;
        public bool Equals(PositionSetup other)
        {
            // Value uses ==, so a NaN Value makes a setup unequal even to itself; there is no
            // reference shortcut.
            return other != null
                   && Value == other.Value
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
            // All three fields are value types, so the clone shares nothing with the source.
            return new PositionSetup
            {
                Value = Value,
                Type = Type,
                ReferenceAxisType = ReferenceAxisType,
            };
        }
    }
}
