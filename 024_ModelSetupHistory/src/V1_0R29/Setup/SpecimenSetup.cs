/*
 * Holds plate and pipe welded-part setups plus an optional custom overlay, with null-aware
 * equality, a combined hash and a deep clone.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;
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

            // The static object.Equals handles a null on either side, so CustomOverlay may be null
            // on both instances and still match.
            return Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(CustomOverlay, other.CustomOverlay);
        }
        public override bool Equals(object obj)
        {
            if (obj is null)
            { return false; }

            if (ReferenceEquals(this, obj))
            { return true; }

            // Exact runtime type check: an instance of a derived type never equals a SpecimenSetup
            // here.
            if (obj.GetType() != GetType())
            { return false; }

            return Equals((SpecimenSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = Plate != null ? Plate.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);
                // CustomOverlay is XORed in without the 397 multiplier used for Pipe.
                hashCode = hashCode ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
                return hashCode;
            }
        }

        public SpecimenSetup Clone()
        {
            // Plate and Pipe must be non-null here. CustomOverlay may be null and then stays null.
            return new SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone(),
                CustomOverlay = CustomOverlay?.Clone()
            };
        }
    }
}
