using System;
using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup.Conventional
{
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;

        public ConventionalWedgeSetup Wedge;

        public ProbeType ProbeType;

        public bool IsIntegratedWedge;
        
        public bool Equals(ConventionalProbeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Pulser and Wedge must be non-null on this instance or this throws. A null on the
            // other side just gives false. ProbeType and IsIntegratedWedge compare exactly.
            return Pulser.Equals(other.Pulser)
                   && Wedge.Equals(other.Wedge)
                   && ProbeType == other.ProbeType
                   && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            var conventionalProbeSetup = other as ConventionalProbeSetup;

            return conventionalProbeSetup != null && Equals(conventionalProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
