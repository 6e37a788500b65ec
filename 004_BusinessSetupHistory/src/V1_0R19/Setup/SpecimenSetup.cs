using System;
using BusinessSetupHistory.V1_0R19.Setup.Enums;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// SpecimenSetup
    /// </summary>
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// Part type (Plate, Pipe)
        /// </summary>
        public PartType PartType;

        /// <summary>
        /// The setup of the plate. Applicable when part type is Plate
        /// </summary>
        public PlateSetup Plate;

        /// <summary>
        /// The setup of the pipe. Applicable when part type is Pipe
        /// </summary>
        public PipeSetup Pipe;

        /// <summary>
        /// The setup of the bar. Applicable when part type is Bar
        /// </summary>
        public BarSetup Bar;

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

            // All three part setups are compared whatever PartType says, so a leftover plate on a
            // pipe specimen still counts. Static Equals treats two nulls as equal.
            return PartType == other.PartType && Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(Bar, other.Bar);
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
