/*
 * Holds the plate and pipe weld parts plus an optional custom overlay, and compares, hashes and
 * copies all three.
 */
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public WeldedPartSetup Plate = new WeldedPartSetup();
        public WeldedPartSetup Pipe = new WeldedPartSetup();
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

            // object.Equals lets CustomOverlay be null on both sides and still match, while a null
            // on only one side fails.
            return Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(CustomOverlay, other.CustomOverlay);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // SpecimenSetup here.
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
                // Null members contribute 0 to the XOR, and unchecked lets the multiplication
                // wrap.
                return ((Plate != null ? Plate.GetHashCode() : 0) * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0) ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
            }
        }

        public SpecimenSetup Clone()
        {
            // Plate and Pipe must be non-null for Clone, while a null CustomOverlay stays null
            // through the ?. operator.
            return new SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone(),
                CustomOverlay = CustomOverlay?.Clone()
            };
        }
    }
}
