/*
 * Carries a part type together with optional plate, pipe and bar setups. Equality compares the
 * part type and all three setups through object.Equals, so a missing setup matches only another
 * missing one.
 */
using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R13.Setup.Enums;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Specimen setup history
    /// </summary>
    [Serializable]
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        /// <inheritdoc/>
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

            // All three shapes are compared whatever PartType says, so two specimens of the same
            // type still differ if an unused shape setup differs.
            return
                PartType == other.PartType &&
                Equals(Plate, other.Plate) &&
                Equals(Pipe, other.Pipe) &&
                Equals(Bar, other.Bar);
        }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
