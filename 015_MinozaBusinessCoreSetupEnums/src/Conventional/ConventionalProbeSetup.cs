using System;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.Conventional
{
    /// <summary>
    /// Transducer, wedge and configuration of one conventional probe.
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

            // Pulser and Wedge use instance Equals, so they must be non-null on this side. A null
            // on the other side gives false.
            return Pulser.Equals(other.Pulser) &&
                   Wedge.Equals(other.Wedge) &&
                   ProbeConfigurationType == other.ProbeConfigurationType &&
                   IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            ConventionalProbeSetup otherSetup = other as ConventionalProbeSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
