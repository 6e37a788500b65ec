/*
 * Describes the inspected part by its type and by plate, pipe and bar setups, and compares two
 * parts by value.
 */
using System;
using BusinessSetupHistory.V1_0R5.Setup.Enums;

namespace BusinessSetupHistory.V1_0R5.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        #region Descriptors
        public PartType PartType;

        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;
        #endregion

        #region Public methods
        public bool Equals(SpecimenSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All three shape setups are compared whatever PartType holds, each through the static
            // object.Equals, so two nulls match and a null against a set value does not.
            return PartType == other.PartType
                   && Equals(Plate, other.Plate)
                   && Equals(Pipe, other.Pipe)
                   && Equals(Bar, other.Bar);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
