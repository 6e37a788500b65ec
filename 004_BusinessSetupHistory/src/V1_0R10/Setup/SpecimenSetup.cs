/*
 * Describes the inspected part as a part type plus optional plate, pipe and bar descriptions.
 */
using System;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup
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

            // All three shape fields are compared whatever PartType holds. They go through static
            // object.Equals, so two nulls match and a null never matches a non-null shape.
            return PartType == other.PartType &&
                   Equals(Plate, other.Plate) &&
                   Equals(Pipe, other.Pipe) &&
                   Equals(Bar, other.Bar);
        }

        public override bool Equals(object other) => Equals(other as SpecimenSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
