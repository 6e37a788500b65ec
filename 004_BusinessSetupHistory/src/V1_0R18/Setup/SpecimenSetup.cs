/*
 * Groups the part type with optional plate, pipe and bar descriptions and compares them as one
 * unit.
 */
using System;
using BusinessSetupHistory.V1_0R18.Setup.Enums;

namespace BusinessSetupHistory.V1_0R18.Setup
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

			// All three slots are compared whatever PartType says, each through object.Equals, so
			// a slot that is null on both sides counts as equal.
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
