/*
 * Names the part type and holds optional plate, pipe and bar descriptions.
 */
using System;
using BusinessSetupHistory.V1_0R0.Setup.Enums;

namespace BusinessSetupHistory.V1_0R0.Setup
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
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All three shape members are compared whatever PartType says, so an unused member
            // left set on one side makes the instances unequal; null on both sides counts as
            // equal.
            return PartType == other.PartType
                   && Equals(Plate, other.Plate)
                   && Equals(Pipe, other.Pipe)
                   && Equals(Bar, other.Bar);
        }

        public override bool Equals(object other) => Equals(other as SpecimenSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
