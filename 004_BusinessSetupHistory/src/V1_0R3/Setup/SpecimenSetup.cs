/*
 * Holds a specimen's part type plus optional plate, pipe and bar setups, with value equality. All
 * three shape setups are compared whatever PartType holds. Each goes through static object.Equals,
 * so a null shape matches only a null shape on the other side.
 */
using BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R3.Setup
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
            return PartType == other.PartType && Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(Bar, other.Bar);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }


        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
