/*
 * Groups a plate part, a pipe part and an optional custom overlay, and compares, hashes and clones
 * each of them in turn. Plate and Pipe start as new WeldedPartSetup objects, while CustomOverlay
 * starts null.
 */
using System;

namespace ModelSetupHistory.V1_0R31.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {

        /// <summary>
        /// Plate specimen properties
        /// </summary>
        public WeldedPartSetup Plate = new WeldedPartSetup();
        /// <summary>
        /// Pipe specimen properties
        /// </summary>
        public WeldedPartSetup Pipe = new WeldedPartSetup();

        /// <summary>
        /// Custom overlay properties
        /// </summary>
        public CustomWeldOverlaySetup CustomOverlay;

        /// <inheritdoc />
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

            // The static object.Equals accepts a null part on either side. Otherwise it calls that
            // part's overridden Equals(object).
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

            // The exact type check makes an instance of a derived type unequal even when all its
            // parts match.
            if (obj.GetType() != this.GetType())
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
                var hashCode = (Plate != null ? Plate.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);
                // CustomOverlay is XORed in without the 397 multiply. For example, identical plate
                // and pipe hashes h with no overlay give (h*397)^h.
                hashCode = hashCode ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Plate and Pipe are cloned without a null check, so Clone throws NullReferenceException
        /// if either was set to null. A null CustomOverlay stays null.
        /// </summary>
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
