/*
 * Groups a conventional probe's transducer and wedge with its configuration type and
 * integrated-wedge flag. Two probes are compared by handing each part to its own Equals.
 */
using BusinessSetupHistory.V1_0R46.Setup.Enums;
using System;


namespace BusinessSetupHistory.V1_0R46.Setup.Conventional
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

            // Pulser and Wedge go through object.Equals, so null on both sides counts as equal. A
            // transducer mismatch stops the chain before the wedge is checked.
            return Equals(Pulser, other.Pulser) &&
                   Equals(Wedge, other.Wedge) &&
                   ProbeConfigurationType.Equals(other.ProbeConfigurationType) &&
                   IsIntegratedWedge.Equals(other.IsIntegratedWedge);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalProbeSetup otherConventionalProbe && Equals(otherConventionalProbe);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
