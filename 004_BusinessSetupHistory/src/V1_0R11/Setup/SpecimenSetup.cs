/*
 * Describes a specimen by a part type and three shape setups, and compares two specimens on all
 * four fields.
 */
using System;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        #region member fields
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;
        #endregion

        #region IEquatable implementation

        public bool Equals(SpecimenSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three shape fields are compared whatever PartType holds, so two specimens with
            // the same part type still differ if an unused shape field is set on one side and null
            // on the other.
            return this.PartType == other.PartType
                   && Equals(this.Plate, other.Plate)
                   && Equals(this.Pipe, other.Pipe)
                   && Equals(this.Bar, other.Bar);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        public override int GetHashCode() => base.GetHashCode();

        #endregion
    }
}
