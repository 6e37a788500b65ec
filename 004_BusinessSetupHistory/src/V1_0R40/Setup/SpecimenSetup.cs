/*
 * Describes the inspected part by its PartType plus plate, pipe and bar sub-setups, and compares
 * two specimens field by field.
 */
using System;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup
{
    public class SpecimenSetup : System.IEquatable<SpecimenSetup>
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

            // The two-argument Equals here is object.Equals: two null sub-setups count as equal
            // and one null counts as unequal. Otherwise the sub-setup's own Equals override
            // decides, so shapes left null on both sides still match.
            return (PartType == other.PartType
                    && Equals(Plate, other.Plate)
                    && Equals(Pipe, other.Pipe)
                    && Equals(Bar, other.Bar));
        }

        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
