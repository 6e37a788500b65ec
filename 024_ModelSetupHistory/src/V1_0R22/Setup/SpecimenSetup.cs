/*
 * Groups a plate part, a pipe part and an optional custom overlay. Equality, the combined hash and
 * the deep Clone each delegate to those three members.
 */
using System;

namespace ModelSetupHistory.V1_0R22.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// Plate and Pipe start non-null, while CustomOverlay has no initializer and starts null.
        /// </summary>
        public WeldedPartSetup Plate = new WeldedPartSetup();
        public WeldedPartSetup Pipe = new WeldedPartSetup();
        public CustomWeldOverlaySetup CustomOverlay;

        public bool Equals(SpecimenSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Static Equals treats two nulls as equal, so two specimens without an overlay can
            // still match.
            return Equals(Plate, other.Plate) &&
                Equals(Pipe, other.Pipe) &&
                Equals(CustomOverlay, other.CustomOverlay);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An exact type match is required, so a derived specimen never equals a base one here.
            if (obj.GetType() != GetType())
                return false;

            return Equals((SpecimenSetup)obj);
        }

        // ReSharper disable NonReadonlyMemberInGetHashCode
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Plate != null ? Plate.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);
                // Plate is scaled by 397 before Pipe is XORed in, but the overlay is XORed without
                // scaling. For example, Plate 1, Pipe 0 and no overlay give 1*397 = 397, then
                // 397^0 = 397.
                hashCode = hashCode ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
                return hashCode;
            }
        }
        // ReSharper restore NonReadonlyMemberInGetHashCode

        public SpecimenSetup Clone()
        {
            // Plate.Clone and Pipe.Clone need both parts to be non-null; only the overlay is
            // null-checked.
            return new SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone(),
                CustomOverlay = CustomOverlay?.Clone(),
            };
        }
    }
}
