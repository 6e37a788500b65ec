/*
 * A position value tagged with its kind and reference axis, compared field by field and copied
 * field by field.
 */
namespace ModelSetupHistory.V1_0R15.Setup
{
    public class PositionSetup : System.IEquatable<PositionSetup>
    {
        public double Value;
        public Enums.PositionType Type;
        public Enums.AxisType ReferenceAxisType;
        public bool Equals(PositionSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            // Value uses exact double equality, so 0.1 + 0.2 does not match 0.3, and a NaN Value
            // never matches, even against itself.
            return Value == other.Value &&
                   Type == other.Type &&
                   ReferenceAxisType == other.ReferenceAxisType;
        }

        public override bool Equals(object? other)
        {
            return Equals(other as PositionSetup);
        }

        public override int GetHashCode()
        {
            // The hash is the default identity hash and is not built from the three fields.
            return base.GetHashCode();
        }

        public PositionSetup Clone()
        {
            return new PositionSetup()
            {
                Value = Value,
                Type = Type,
                ReferenceAxisType = ReferenceAxisType
            };
        }
    }
}
