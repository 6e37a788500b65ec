/*
 * Holds a part type with optional plate, pipe and bar setups, and compares two specimens by value.
 */
using System;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup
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
                return false;
            if (ReferenceEquals(this, other))
                return true;

           // The two-argument Equals is static object.Equals. Null on both sides matches, null on
           // one side fails, and otherwise the sub-setup's own Equals decides. All three
           // sub-setups are compared whatever PartType is.
           return PartType == other.PartType
                && Equals(Plate, other.Plate)
                && Equals(Pipe, other.Pipe)
                && Equals(Bar, other.Bar);
        }

        public override bool Equals(object other) 
            => Equals(other as SpecimenSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
