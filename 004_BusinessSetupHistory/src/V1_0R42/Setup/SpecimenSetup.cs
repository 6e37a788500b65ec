/*
 * Wraps a specimen's part type together with its plate, pipe and bar descriptions. Two specimens
 * are equal only when the type and all three descriptions match.
 */
using System;

using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-13.
    /// </summary>
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;

        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        public bool Equals(SpecimenSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // All three descriptions are compared whatever PartType says. Through the static
            // object.Equals, descriptions that are null on both sides match.
            return PartType == other.PartType
                    && Equals(Plate, other.Plate)
                    && Equals(Pipe, other.Pipe)
                    && Equals(Bar, other.Bar);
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
