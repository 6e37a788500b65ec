/*
 * Pairs a conventional transducer with a wedge, a probe type and an integrated-wedge flag. It
 * compares probes by handing the transducer to ConventionalTransducerSetup.Equals and the wedge to
 * ConventionalWedgeSetup.Equals, then checking the enum and flag exactly.
 */
using System;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup.Conventional
{
	public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
	{
		public ConventionalTransducerSetup Pulser;
		public ConventionalWedgeSetup Wedge;
		public ProbeType ProbeType;
		public bool IsIntegratedWedge;
		
		public bool Equals(ConventionalProbeSetup other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Pulser and Wedge may be null on either side; two nulls count as equal.
			return object.Equals(Pulser, other.Pulser) && 
			       object.Equals(Wedge, other.Wedge) &&
			       ProbeType == other.ProbeType &&
			       IsIntegratedWedge.Equals(other.IsIntegratedWedge);
		}

		public override bool Equals(object other)
		{
			// Anything that is not a ConventionalProbeSetup, including null, becomes null through
			// as and compares unequal.
			return Equals(other as ConventionalProbeSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
