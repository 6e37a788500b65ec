/*
 * A position value tagged with a position type and a reference axis type; equality checks Value
 * through BaseUtil's Comparison.AreApproximatelyEqual rather than ==, and the two types with ==.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R28.Setup.Enums;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class PositionSetup : IEquatable<PositionSetup>
    {
        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;

        /// <inheritdoc />
        public bool Equals(PositionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(Value, other.Value) && Type == other.Type &&
                   ReferenceAxisType == other.ReferenceAxisType;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // The as cast turns null or any other type into null, which the typed overload then
            // rejects with false.
            return Equals(other as PositionSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        ///     Clone the <see cref="PositionSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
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
