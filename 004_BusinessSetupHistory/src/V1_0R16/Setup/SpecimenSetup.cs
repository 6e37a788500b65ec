/*
 * Groups a part type with plate, pipe and bar setups, and compares two specimens on all four.
 */
using System;
using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        public bool Equals(SpecimenSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Static object.Equals counts two null sub-setups as equal and one null as unequal. A
            // specimen whose Pipe and Bar are null therefore matches only another with those also
            // null.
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
