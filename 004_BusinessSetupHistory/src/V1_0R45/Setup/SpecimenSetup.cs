/*
 * Records which kind of part is inspected together with plate, pipe and bar descriptions, and
 * compares all four fields.
 */
using System;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup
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
            // object.Equals treats two null sub-setups as equal and one null as unequal, otherwise
            // it calls the sub-setup's own Equals; all three shapes are compared whatever PartType
            // holds.
            return this.PartType == other.PartType
                   && object.Equals(this.Plate, other.Plate)
                   && object.Equals(this.Pipe, other.Pipe)
                   && object.Equals(this.Bar, other.Bar);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as SpecimenSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
