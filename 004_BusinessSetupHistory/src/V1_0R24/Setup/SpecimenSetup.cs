/*
 * Groups the part type with the plate, pipe and bar setups. Two specimens are equal when the part
 * type matches and each shape setup is either equal or null on both sides.
 */
using System;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        public bool Equals(SpecimenSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Every shape field is compared whatever PartType says, so a plate set on one side and
            // null on the other makes the specimens unequal.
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
    }
}
