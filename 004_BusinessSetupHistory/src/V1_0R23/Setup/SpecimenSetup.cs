/*
 * Holds the part type and the plate, pipe and bar geometries, and compares all four for equality.
 */
using System;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        public bool Equals(SpecimenSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each geometry goes through static object.Equals, so two nulls match, a single null
            // fails, and otherwise that type's own Equals decides.
            return PartType == other.PartType &&
                   Equals(Plate, other.Plate) &&
                   Equals(Pipe, other.Pipe) &&
                   Equals(Bar, other.Bar);
        }

        public override bool Equals(object other) => Equals(other as SpecimenSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
