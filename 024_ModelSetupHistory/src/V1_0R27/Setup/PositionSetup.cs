using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R27.Setup.Enums;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R27.Setup
{
    /// <summary>
    /// A position value with its type and reference axis. All fields are value types, so Clone
    /// copies it completely.
    /// </summary>
    public class PositionSetup : System.IEquatable<PositionSetup>
    {
        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;

        public bool Equals(PositionSetup other)
        {
            // Value goes through Comparison.AreApproximatelyEqual rather than ==. Type and
            // ReferenceAxisType must match exactly.
            return other != null && Comparison.AreApproximatelyEqual(Value, other.Value)
                && Type == other.Type
                && ReferenceAxisType == other.ReferenceAxisType
                ;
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
            //There was inconsistent use of cloning data for group create / modified by groupID a unique clone of data was being required in each view subscription
            return new PositionSetup
            {
                Value = Value,
                Type = Type,
                ReferenceAxisType = ReferenceAxisType
            };
        }
    }
};
