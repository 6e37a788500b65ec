using BusinessSetupHistory.V1_0R2.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Provenance de la pièce inspectée.
    /// </summary>
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// Configuration de la pipe inspectée.
        /// </summary>
        public PartType PartType;

        /// <summary>
        /// Dimension de la plaque inspectée, null si la pièce est une pipe.
        /// </summary>
        public PlateSetup Plate;

        /// <summary>
        /// Dimension du pipe inspectée, null si la pièce est une plaque.
        /// </summary>
        public PipeSetup Pipe;

        /// <summary>
        /// Dimension du bar inspectée, null si la pièce est une plaque ou un pipe.
        /// </summary>
        public BarSetup Bar;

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

            // The static object.Equals treats two null parts as equal and one null part as
            // different. A pipe setup with Plate and Bar both null therefore matches another pipe
            // setup whose Plate and Bar are also null.
            return PartType == other.PartType && Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(Bar, other.Bar);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
