/*
 * Stores a position value with its position type and reference axis, and compares and copies them
 * field by field.
 */
using System;
using ModelSetupHistory.V1_0R23.Setup.Enums;

namespace ModelSetupHistory.V1_0R23.Setup
{
    public class PositionSetup : IEquatable<PositionSetup>
    {
        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;

        public bool Equals(PositionSetup other)
        {
            // Value uses exact ==, and no reference check comes first. A NaN Value therefore makes
            // a setup unequal to every setup, including itself.
            return other != null && Value == other.Value &&
                Type == other.Type &&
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
            return new PositionSetup
            {
                Value = Value,
                Type = Type,
                ReferenceAxisType = ReferenceAxisType,
            };
        }
    }
}
