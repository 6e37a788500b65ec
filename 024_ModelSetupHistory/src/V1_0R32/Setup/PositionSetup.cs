/*
 * Holds a position value with its type and reference axis; Equals compares the value through
 * Comparison.AreApproximatelyEqual and the other two fields exactly, and Clone copies all three.
 */
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class PositionSetup : System.IEquatable<PositionSetup>
    {
        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;

        public bool Equals(PositionSetup other)
        {
            if(other == null)
            {
                return false;
            }

            // No reference shortcut is taken, so comparing an instance with itself still runs the
            // value comparison; Type and ReferenceAxisType must match exactly.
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
            return new PositionSetup
            {
                Value             = Value,
                Type              = Type,
                ReferenceAxisType = ReferenceAxisType
            };
        }
    }
}
