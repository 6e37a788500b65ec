/*
 * Describes the part under inspection by its type and optional plate, pipe and bar descriptions.
 * Two specimens match when the part type and all three descriptions match.
 */
using System;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup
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

            // All three descriptions are compared whatever PartType says, so an unused but
            // differing plate still breaks equality. Two nulls count as equal.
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
