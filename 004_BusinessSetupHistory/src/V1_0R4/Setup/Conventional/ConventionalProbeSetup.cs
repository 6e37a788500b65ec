using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.Conventional
{
    /// <summary>
    /// Conventional probe: transducer, wedge, probe type and integrated-wedge flag.
    /// </summary>
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        public ProbeType ProbeType;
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

            // Pulser and Wedge are called directly, so both must be non-null on this instance. A
            // null on the other side compares unequal.
            return Pulser.Equals(other.Pulser)
                   && Wedge.Equals(other.Wedge)
                   && ProbeType == other.ProbeType
                   && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            var o = other as ConventionalProbeSetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
