using System;
using BusinessSetupHistory.V1_0R39.Setup.Enums;

namespace BusinessSetupHistory.V1_0R39.Setup.Conventional
{
    /// <summary>
    /// Conventional probe made of a pulser transducer and a wedge.
    /// </summary>
    public class ConventionalProbeSetup: IEquatable<ConventionalProbeSetup>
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

            // Pulser and Wedge must be non-null on this instance, because their instance Equals
            // throws otherwise. A null on the other side compares false.
            return Pulser.Equals(other.Pulser)
                   && Wedge.Equals(other.Wedge)
                   && ProbeConfigurationType == other.ProbeConfigurationType
                   && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            ConventionalProbeSetup otherInstrumentalCapabilitiesSetup = other as ConventionalProbeSetup;
            return otherInstrumentalCapabilitiesSetup != null && Equals(otherInstrumentalCapabilitiesSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
