/*
 * Pairs a transducer and a wedge with a probe type and an integrated-wedge flag, and treats two
 * probes as equal when all four match. The nested setups compare through their own Equals
 * overrides.
 */
using System;

using BusinessSetupHistory.V1_0R17.Setup.Enums;

namespace BusinessSetupHistory.V1_0R17.Setup.Conventional
{
	public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
	{
		public ConventionalTransducerSetup Pulser;
		public ConventionalWedgeSetup Wedge;
		public ProbeType ProbeType;
		public bool IsIntegratedWedge;

		public bool Equals(ConventionalProbeSetup other)
		{
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// Pulser and Wedge may be null on either side; two nulls count as equal.
			return object.Equals(Pulser, other.Pulser) &&
			       object.Equals(Wedge, other.Wedge) &&
			       ProbeType == other.ProbeType &&
			       IsIntegratedWedge == other.IsIntegratedWedge;
		}

		public override bool Equals(object other)
		{
			// Any object that is not a ConventionalProbeSetup, including null, fails the pattern
			// and yields false.
			return other is ConventionalProbeSetup setup && Equals(setup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
