/*
 * Selects a part type and holds optional plate, pipe and bar descriptions. Two specimens match
 * when the part type and all three descriptions match.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    public class SpecimenSetup: IEquatable<SpecimenSetup>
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

            // All three parts are compared whatever PartType says, and each null matches only
            // null. A pipe left set on one side therefore breaks equality even for a plate
            // specimen.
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
