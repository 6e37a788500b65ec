namespace BusinessSetupHistory.V1_0R7.Setup
{
    using System;

    using BusinessSetupHistory.V1_0R7.Setup.Enums;

    /// <summary>
    /// Class describing a specimen setup
    /// </summary>
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// Specimen plate part subtype
        /// </summary>
        public PartType PartType;

        /// <summary>
        /// Property only set if Part type is Plate
        /// </summary>
        public PlateSetup Plate;

        /// <summary>
        /// Property only set if Part type is Pipe
        /// </summary>
        public PipeSetup Pipe;

        /// <summary>
        /// Property only set if Part type is Bar
        /// </summary>
        public BarSetup Bar;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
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

            // All three shape fields are compared whatever PartType says, so a Pipe or Bar left
            // set on a Plate specimen still affects the result. The static object.Equals treats
            // two nulls as equal and one null as different.
            return PartType == other.PartType &&
                   Equals(Plate, other.Plate) &&
                   Equals(Pipe, other.Pipe) &&
                   Equals(Bar, other.Bar);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object other)
        {
            // A non-SpecimenSetup argument becomes null here and yields false.
            return Equals(other as SpecimenSetup);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
