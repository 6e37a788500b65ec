/*
 * Holds one position: a numeric value, its position type and its reference axis type. Equals
 * compares the value approximately and both enums exactly, and Clone copies all three fields into
 * an independent instance.
 */
using BaseUtil.Net.Math;
using Minoza.Model.Setup.Enums;
using System;

namespace Minoza.Model.Setup
{
    public class PositionSetup : IEquatable<PositionSetup>
    {
        public bool Equals(PositionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // GroupPositionSetup sorts by Type and ReferenceAxisType and then relies on this
            // Equals to match each pair.
            return Comparison.AreApproximatelyEqual(Value, other.Value) && 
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
                       ReferenceAxisType = ReferenceAxisType
                   };
        }

        public double Value;

        public PositionType Type;

        public AxisType ReferenceAxisType;
    }
}
