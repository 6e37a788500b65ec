/*
 * Describes a specimen by its part type, with slots for plate, pipe and bar geometry, and compares
 * specimens slot by slot.
 */
using System;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        #region IEquatable

        public bool Equals(SpecimenSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }


            // All three geometries are compared whatever PartType says. An unused slot that is
            // filled on one side and null on the other therefore makes the specimens unequal.
            return PartType == other.PartType
                   && Equals(Plate, other.Plate)
                   && Equals(Pipe, other.Pipe)
                   && Equals(Bar, other.Bar);
        }
        public override bool Equals(object other) { return Equals(other as SpecimenSetup); }
        public override int GetHashCode() { return base.GetHashCode(); }
        #endregion
    }
}
