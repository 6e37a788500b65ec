/*
 * Describes the inspected part through its part type and plate, pipe and bar descriptions. Each
 * description is matched with static object.Equals, so two null entries count as equal.
 */
using BusinessSetupHistory.V1_0R41.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        #region IEquatable Members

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

            // Plate, Pipe and Bar are all compared whatever PartType is, so a difference in a
            // description that PartType does not select still makes two specimens unequal.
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

        #endregion IEquatable Members
    }
}
