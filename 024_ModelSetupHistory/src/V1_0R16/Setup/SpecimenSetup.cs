/*
 * Holds a plate and a pipe welded-part setup, and compares, hashes and copies them through
 * WeldedPartSetup.
 */
namespace ModelSetupHistory.V1_0R16.Setup
{
    public class SpecimenSetup : System.IEquatable<SpecimenSetup>
    {
        public WeldedPartSetup Plate = new WeldedPartSetup();
        public WeldedPartSetup Pipe = new WeldedPartSetup();

        public bool Equals(SpecimenSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Static object.Equals lets two null parts match. Otherwise WeldedPartSetup's
            // Equals(object) override decides, and it requires the exact same runtime type.
            return Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe);
        }

        public override bool Equals(object? obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Because of the exact type check, an instance of a derived class never equals a
            // SpecimenSetup, even with the same parts.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((SpecimenSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiplication by 397 wrap instead of throwing when overflow
                // checking is on. A null part contributes 0.
                return ((Plate != null ? Plate.GetHashCode() : 0) * 397) ^
                       (Pipe != null ? Pipe.GetHashCode() : 0);
            }
        }

        public SpecimenSetup Clone()
        {
            return new SpecimenSetup()
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone()
            };
        }
    }
}
