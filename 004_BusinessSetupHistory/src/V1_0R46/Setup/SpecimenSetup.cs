/*
 * Records a part type and holds optional plate, pipe and bar descriptions. Equality covers all
 * four fields.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    using BusinessSetupHistory.V1_0R46.Setup.Enums;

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

            // Each geometry goes through the static object.Equals, so null on both sides counts as
            // equal. All three geometries are compared whatever PartType holds.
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
