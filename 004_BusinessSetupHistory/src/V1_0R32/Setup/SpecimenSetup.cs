/*
 * Ties a part type to plate, pipe and bar setups and compares all four together.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup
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

            // All three shapes are compared whatever PartType is, so a leftover plate on one side
            // makes two pipe specimens unequal. The static object.Equals lets a null match only a
            // null.
            return (PartType == other.PartType)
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
