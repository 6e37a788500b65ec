/*
 * Groups a conventional probe's pulser transducer and wedge with its configuration type and
 * integrated-wedge flag. Equality delegates to the transducer's and wedge's own Equals through
 * object.Equals, so two probes are equal only when their whole nested trees are.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R36.Setup.Conventional
{
	public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
	{
		public ConventionalTransducerSetup Pulser;
		public ConventionalWedgeSetup Wedge;
		public ProbeConfigurationType ProbeConfigurationType;
		public bool IsIntegratedWedge;
		
		public bool Equals(ConventionalProbeSetup other)
		{
			if (other == null)
				return false;

			if (this == other)
				return true;

			// Pulser and Wedge may be null on either side; two nulls count as equal.
			return (object.Equals(Pulser, other.Pulser)
			        && object.Equals(Wedge, other.Wedge)
			        && ProbeConfigurationType == other.ProbeConfigurationType
			        && IsIntegratedWedge == other.IsIntegratedWedge);
		}

		public override bool Equals(object other)
		{
			// A null or non-probe argument becomes null through the cast, and the typed overload
			// returns false for it.
			return Equals(other as ConventionalProbeSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
