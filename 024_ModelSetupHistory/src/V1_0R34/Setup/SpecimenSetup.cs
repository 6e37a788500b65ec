/*
 * Describes the inspected specimen as plate and pipe welded parts plus an optional custom weld
 * overlay. Equality and hashing accept a null part, and copying accepts a null overlay.
 */
namespace ModelSetupHistory.V1_0R34.Setup
{
    public class SpecimenSetup: System.IEquatable<SpecimenSetup>
    {
        public WeldedPartSetup Plate = new WeldedPartSetup();
        public WeldedPartSetup Pipe = new WeldedPartSetup();
        /// <summary>
        /// Null by default, unlike Plate and Pipe.
        /// </summary>
        public CustomWeldOverlaySetup CustomOverlay;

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
            // The static object.Equals treats two nulls as equal and a single null as unequal,
            // then defers to each part's own Equals.
            return Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(CustomOverlay, other.CustomOverlay);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // SpecimenSetup.
            if (obj.GetType() != GetType()) return false;
            return Equals((SpecimenSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Plate != null ? Plate.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);
                // CustomOverlay is XORed in without the 397 multiplier.
                hashCode = hashCode ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
                return hashCode;
            }
        }

        public SpecimenSetup Clone()
        {
            return new SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone(),
                CustomOverlay = CustomOverlay?.Clone(),
            };
        }
    }
}
