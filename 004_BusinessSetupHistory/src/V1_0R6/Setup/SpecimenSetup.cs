using System;

using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// Represent the specimen setup
    /// </summary>
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// Type of the part
        /// </summary>
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>
        /// To be considered equal to another <see cref="SpecimenSetup"/>, the two instances must be of the same <see cref="PartType"/> and have the same values for <see cref="Plate"/>, <see cref="Pipe"/> and <see cref="Bar"/>.
        /// </remarks>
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

            // Plate, Pipe and Bar are all compared, whatever PartType is set. The static
            // object.Equals treats two nulls as equal and one null as unequal, and only then calls
            // the sub-setup's own Equals, so unset parts need no guard.
            return PartType == other.PartType &&
                Equals(Plate, other.Plate) &&
                Equals(Pipe, other.Pipe) &&
                Equals(Bar, other.Bar);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="SpecimenSetup"/>.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
