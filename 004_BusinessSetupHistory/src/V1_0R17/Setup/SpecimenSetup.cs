/*
 * Describes the inspected part as a part type plus optional plate, pipe and bar setups, and
 * compares two specimens over all four fields.
 */
using BusinessSetupHistory.V1_0R17.Setup.Enums;

namespace BusinessSetupHistory.V1_0R17.Setup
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

            // The static object.Equals counts two null sections as equal and otherwise calls the
            // section's own Equals. All three sections are compared whatever PartType says, so a
            // plate set on one side only makes the specimens differ.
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
