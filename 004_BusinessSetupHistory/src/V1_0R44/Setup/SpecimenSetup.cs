/*
 * Selects a part type and holds plate, pipe and bar setups; equality requires the same part type
 * and each of the three shape setups to match through static object.Equals.
 */
using System;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup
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
            // All three shapes are compared whatever PartType says, so an unused shape left set on
            // one side makes the specimens unequal.
            return PartType == other.PartType && Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) &&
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
