namespace BusinessSetupHistory.V1_0R49.Setup.Conventional
{
    using BusinessSetupHistory.V1_0R49.Setup.Enums;
    using System;

    /// <summary>
    /// Conventional probe: transducer, wedge and configuration.
    /// </summary>
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        public ProbeConfigurationType ProbeConfigurationType;
        public bool IsIntegratedWedge;

        public bool Equals(ConventionalProbeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Pulser and Wedge on this instance must be non-null, or this throws. A null only on
            // the other side gives false.
            return this.Pulser.Equals(other.Pulser) &&
                   this.Wedge.Equals(other.Wedge) &&
                   this.ProbeConfigurationType == other.ProbeConfigurationType &&
                   this.IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            return other is ConventionalProbeSetup probeSetup && this.Equals(probeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
