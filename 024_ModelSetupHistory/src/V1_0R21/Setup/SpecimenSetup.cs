/*
 * Holds a plate part and a pipe part, each a WeldedPartSetup created up front. Equality, hashing
 * and copying all defer to the two parts.
 */
using System;

namespace ModelSetupHistory.V1_0R21.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        #region Fields

        public WeldedPartSetup Plate = new WeldedPartSetup();
        public WeldedPartSetup Pipe = new WeldedPartSetup();

        #endregion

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

            // The static object.Equals treats two null parts as equal and a single null part as
            // unequal; otherwise it calls the part's Equals(object).
            return Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe);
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

            // Because of this exact-type check, a derived instance never equals a SpecimenSetup
            // through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            // Because we just checked the type, this is guaranteed.
            return Equals((SpecimenSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Plate != null ? Plate.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);

                return hashCode;
            }
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public SpecimenSetup Clone()
        {
            // Both parts must be non-null here, since each one is copied through its own Clone.
            return new SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone()
            };
        }
    }
}
