/*
 * Describes a specimen as a plate part, a pipe part and an optional custom overlay, and compares,
 * hashes and clones them together. Plate and Pipe start as new parts, while CustomOverlay starts
 * null.
 */
using System;
using ModelSetupHistory.V1_0R28.Setup.Enums;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public WeldedPartSetup Plate { get; set; } = new WeldedPartSetup();

        public WeldedPartSetup Pipe { get; set; } = new WeldedPartSetup();
        public CustomWeldOverlaySetup CustomOverlay { get; set; }

        /// <inheritdoc />
        public bool Equals(SpecimenSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // The static object.Equals makes two null members equal and otherwise calls each
            // member's Equals(object) override.
            return Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(CustomOverlay, other.CustomOverlay);
        }

        /// <inheritdoc />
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

            // The exact runtime type must match, so an instance of a derived type never equals a
            // SpecimenSetup even with the same members.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((SpecimenSetup)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (Plate != null ? Plate.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);
                // Only the first step multiplies by 397; the overlay hash is XORed in directly.
                hashCode = hashCode ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        ///     Clone the <see cref="SpecimenSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public SpecimenSetup Clone()
        {
            // Plate and Pipe must be non-null here or Clone throws, while a null CustomOverlay
            // simply stays null.
            return new SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone(),
                CustomOverlay = CustomOverlay?.Clone()
            };
        }
    }
}
