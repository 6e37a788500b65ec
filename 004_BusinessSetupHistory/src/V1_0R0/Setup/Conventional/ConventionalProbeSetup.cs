using BusinessSetupHistory.V1_0R0.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.Conventional
{
    /// <summary>
    /// Transducer and wedge of one conventional probe, with its type.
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

            // Pulser and Wedge are called on this instance, so they must not be null here. A null
            // counterpart on the other side gives false.
            return Pulser.Equals(other.Pulser) && Wedge.Equals(other.Wedge) && ProbeType == other.ProbeType && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            ConventionalProbeSetup otherConverted = other as ConventionalProbeSetup;
            return otherConverted != null && Equals(otherConverted);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
