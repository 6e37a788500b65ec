using System;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// Only the member that matches PartType is expected to be set.
    /// </summary>
    public class SpecimenSetup: IEquatable<SpecimenSetup>
    {
        // Part type of specimen
        public PartType PartType;
        // Flat part description parameters, null if the part type is not plate
        public PlateSetup Plate;
        // Pipe part description parameters, null if the part type is not pipe
        public PipeSetup Pipe;
        // Bar part description parameters, null if the part type is not bar
        public BarSetup Bar;

        /// <summary>
        /// Compares specimen setups
        /// </summary>
        /// <param name="other"> Object to compare with</param>
        /// <returns>True if all of the public properties are equals in the setup object</returns>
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

            // Each part member compares through static object.Equals. Two nulls are equal and one
            // null differs, so a value left in an unused member still counts as a difference.
            return PartType == other.PartType &&
                   Equals(Plate, other.Plate) &&
                   Equals(Pipe, other.Pipe) &&
                   Equals(Bar, other.Bar);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
