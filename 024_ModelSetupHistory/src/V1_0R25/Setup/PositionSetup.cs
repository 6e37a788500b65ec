/*
 * Describes one position value with its type and reference axis, compared field by field and
 * copied by value.
 */
using ModelSetupHistory.V1_0R25.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class PositionSetup : IEquatable<PositionSetup>
    {
        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;

        #region IEquatable
        public bool Equals(PositionSetup other)
        {
            // Value is compared with exact == on doubles and no tolerance, unlike
            // GeoCoordinateSetup.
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
        #endregion

        public PositionSetup Clone()
        {
            // All three fields are value types, so this copy shares nothing with the source.
            return new PositionSetup()
            {
                Value = Value,
                Type = Type,
                ReferenceAxisType = ReferenceAxisType
            };
        }
    }
}
