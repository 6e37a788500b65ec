/*
 * Wraps a part type with optional plate, pipe and bar setups and compares all four. Every
 * sub-setup is compared regardless of PartType. Static object.Equals lets two null sub-setups
 * match, so two plate specimens that both have no pipe are still equal.
 */
namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class SpecimenSetup : System.IEquatable<SpecimenSetup>
    {
        public Enums.PartType PartType;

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
