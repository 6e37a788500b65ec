/*
 * Names the part type and holds plate, pipe and bar descriptions for a specimen. Bar relies on
 * BarSetup's own equality.
 */
using BusinessSetupHistory.V1_0R15.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R15.Setup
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

            // All three descriptions are compared whatever PartType says, each through static
            // object.Equals, so matching nulls pass and a null against a set value fails.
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
