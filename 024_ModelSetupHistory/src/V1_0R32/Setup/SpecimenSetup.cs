/*
 * Describes the specimen as a plate part, a pipe part and an optional custom weld overlay. Each
 * part is compared through its own Equals and copied by its own Clone.
 */
using System;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class SpecimenSetup : System.IEquatable<SpecimenSetup>
    {
        public WeldedPartSetup  Plate  = new WeldedPartSetup();
        public WeldedPartSetup  Pipe   = new WeldedPartSetup();
        public CustomWeldOverlaySetup CustomOverlay;

        public bool Equals(SpecimenSetup other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // Plate and Pipe start non-null while CustomOverlay starts null. The static
            // object.Equals calls treat a null pair as equal and a single null as unequal.
            return Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(CustomOverlay, other.CustomOverlay);
        }

        public override bool Equals(object obj)
        {
            if(obj is null)
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact GetType comparison means an instance of a derived type never equals a
            // plain SpecimenSetup, even when the fields match.
            return obj.GetType() == GetType() && Equals((SpecimenSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // This reads as ((Plate * 397) ^ Pipe) ^ CustomOverlay. With Plate hashing to 397,
                // Pipe to 1 and no overlay, the result is 157609 ^ 1 = 157608.
                return ((Plate != null ? Plate.GetHashCode() : 0) * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0) ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
            }
        }

        public SpecimenSetup Clone()
        {
            // Plate and Pipe are cloned without a null check, so both must be set; only
            // CustomOverlay may be null.
            return new SpecimenSetup
            {
                Plate = Plate.Clone(), Pipe = Pipe.Clone(), CustomOverlay = CustomOverlay?.Clone()
            };
        }
    }
}
