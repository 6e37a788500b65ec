/*
 * Groups plate and pipe welded-part setups with an optional custom overlay. It compares the three
 * by value, hashes them together and deep-copies each one.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    using ModelSetupHistory.V1_0R24.Setup.Enums;

    public class SpecimenSetup : System.IEquatable<SpecimenSetup>
    {
        public WeldedPartSetup Plate = new WeldedPartSetup();
        public WeldedPartSetup Pipe = new WeldedPartSetup();
        /// <summary>
        /// Left null by default, unlike Plate and Pipe; Equals and Clone both allow it to stay
        /// null.
        /// </summary>
        public CustomWeldOverlaySetup CustomOverlay;

        public bool Equals(SpecimenSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(CustomOverlay, other.CustomOverlay);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact same runtime type, so a derived instance never equals a base one.
            if (obj.GetType() != GetType())
                return false;
            return Equals((SpecimenSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (Plate != null ? Plate.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);
                // The overlay is XORed in without the 397 step. For example, if both welds have
                // HasRoot true and HasOffset false, each part hashes to 397, giving 397*397 ^ 397
                // = 157220, then ^ 0 when there is no overlay.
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
                CustomOverlay = CustomOverlay?.Clone()
            };
        }
    }
}
