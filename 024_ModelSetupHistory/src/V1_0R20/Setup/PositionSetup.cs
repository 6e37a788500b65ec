using ModelSetupHistory.V1_0R20.Setup.Enums;

namespace ModelSetupHistory.V1_0R20.Setup
{
    /// <summary>
    /// A position value, its kind, and the axis it refers to.
    /// </summary>
    public class PositionSetup : System.IEquatable<PositionSetup>
    {
        #region Fields

        public double Value;

        public PositionType Type;

        public AxisType ReferenceAxisType;

        #endregion Fields

        public bool Equals(PositionSetup other)
        {
            // Value uses exact double comparison with no tolerance. A null other compares unequal.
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
            return base.GetHashCode(); //To disable "Overrides Add GetHashCode" warning
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public PositionSetup Clone()
        {
            // Every field is a value, so this copy is deep.
            return new PositionSetup
            {
                Value = Value,
                Type = Type,
                ReferenceAxisType = ReferenceAxisType
            };
        }
    } // class PositionSetup
}
