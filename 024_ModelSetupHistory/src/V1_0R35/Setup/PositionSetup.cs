/*
 * Holds one position value with its type and reference axis; the value is compared approximately
 * and the two enums exactly.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R35.Setup.Enums;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class PositionSetup : IEquatable<PositionSetup>
    {
        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;

        #region EqualityComparison

        public bool Equals(PositionSetup other)
        {
            // Value goes through Comparison.AreApproximatelyEqual with no explicit tolerance,
            // unlike GeneralDisplaySetup, which passes ModelSetup.DoublePrecision. A null other
            // returns false.
            return other != null && Comparison.AreApproximatelyEqual(Value, other.Value)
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

        #endregion
        /// <summary>
        /// All three fields are value types, so the copy is fully independent of the original.
        /// </summary>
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
