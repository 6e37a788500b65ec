/*
 * Describes the inspected part by its type and by plate, pipe and bar setups, any of which may be
 * null.
 */
using System;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class SpecimenSetup : IEquatable<SpecimenSetup>
	{
		public Enums.PartType      PartType;
		public PlateSetup          Plate;
		public PipeSetup           Pipe;
		public BarSetup            Bar;

		public bool Equals(SpecimenSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// All three shapes are compared whatever PartType says. The static Equals lets two
			// nulls match, while a null against a value gives false.
			return       PartType   == other.PartType
			       && Equals(Plate, other.Plate)
			       && Equals(Pipe,  other.Pipe)
			       && Equals(Bar,   other.Bar);
		}

		public override bool Equals(object other) => Equals(other as SpecimenSetup);

		public override int GetHashCode() => base.GetHashCode();
	}
}
