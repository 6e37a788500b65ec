/*
 * Describes the inspected specimen as plate and pipe welded parts plus an optional custom overlay,
 * with null-tolerant equality, a combined hash and a Clone that copies each part.
 */
using Minoza.Model.Setup;
using System;

namespace Minoza.Model.Setup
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

            // The static object.Equals treats two nulls as equal, so a setup without a custom
            // overlay equals another setup without one.
            return Equals(Plate, other.Plate)
                   && Equals(Pipe, other.Pipe)
                   && Equals(CustomOverlay, other.CustomOverlay);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type check means a derived instance never equals a SpecimenSetup through
            // this overload.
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
                var hashCode = Plate != null ? Plate.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);
                // The overlay hash is XORed in without the 397 multiplier applied to the pipe.
                hashCode = hashCode ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
                return hashCode;
            }
        }

        public SpecimenSetup Clone()
        {
            // Plate and Pipe are cloned directly and must be non-null; only the overlay may be
            // null.
            return new SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone(),
                CustomOverlay = CustomOverlay?.Clone()
            };
        }
    }
}
