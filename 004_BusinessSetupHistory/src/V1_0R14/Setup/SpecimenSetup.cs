/*
 * Groups a part type with plate, pipe and bar setups; Equals needs the same part type and each of
 * the three nested setups equal by its own Equals or null on both sides.
 */
using BusinessSetupHistory.V1_0R14.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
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

            return PartType == other.PartType &&
                   Equals(Plate, other.Plate) &&
                   Equals(Pipe, other.Pipe) &&
                   Equals(Bar, other.Bar);
        }

        /// <summary>
        /// The as cast turns any object that is not a SpecimenSetup into null, which the typed
        /// Equals rejects.
        /// </summary>
        public override bool Equals(object other) => Equals(other as SpecimenSetup);
        public override int GetHashCode() => base.GetHashCode();
    }
}
