/*
 * Describes the inspected part by a part type and plate, pipe and bar setups, with value equality.
 */
using System;
using BusinessSetupHistory.V1_0R1.Setup.Enums;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;

        public PlateSetup Plate;

        public PipeSetup Pipe;

        public BarSetup Bar;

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

            // All three shape setups are compared whatever PartType says, each through the static
            // object.Equals. So an unused shape must be null, or equal, on both sides for the
            // setups to match.
            return PartType == other.PartType &&
                   Equals(Plate, other.Plate) &&
                   Equals(Pipe, other.Pipe) &&
                   Equals(Bar, other.Bar);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
