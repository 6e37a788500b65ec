/*
 * Selects the kind of part and holds plate, pipe and bar setups, any of which may be null.
 */
using System;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public BusinessSetupHistory.V1_0R35.Setup.Enums.PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        public bool Equals(SpecimenSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // All three shapes are compared whatever PartType says. Each goes through
            // object.Equals, so two nulls match.
            return PartType == other.PartType && Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(Bar, other.Bar);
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
