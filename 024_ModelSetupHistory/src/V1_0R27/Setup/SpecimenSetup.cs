/*
 * Holds a specimen's plate and pipe welded-part setups and an optional custom overlay. Equality,
 * hashing and Clone are built on each part's own methods. Plate and Pipe start as new instances,
 * and CustomOverlay starts null.
 */
namespace ModelSetupHistory.V1_0R27.Setup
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

            // The static object.Equals treats two nulls as equal and otherwise uses each part's
            // own Equals.
            return Equals(this.Plate, other.Plate) && Equals(this.Pipe, other.Pipe) && Equals(this.CustomOverlay, other.CustomOverlay);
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

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((SpecimenSetup)obj);
        }

        public override int GetHashCode()
        {
            // A null part contributes 0 to the hash, which matches Equals treating two null parts
            // as equal.
            var hashCode = this.Plate != null ? this.Plate.GetHashCode() : 0;
            hashCode = (hashCode * 397) ^ (this.Pipe != null ? this.Pipe.GetHashCode() : 0);
            hashCode = hashCode ^ (this.CustomOverlay != null ? this.CustomOverlay.GetHashCode() : 0);
            return hashCode;
        }

        public SpecimenSetup Clone()
        {
            // Plate and Pipe are cloned directly, so both must be non-null. The null-conditional
            // leaves CustomOverlay null when it is null.
            return new SpecimenSetup
            {
                Plate = this.Plate.Clone(),
                Pipe = this.Pipe.Clone(),
                CustomOverlay = this.CustomOverlay?.Clone()
            };
        }
    }
}
