using System;

using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup.Conventional
{
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        public ProbeType ProbeType;
        public bool IsIntegratedWedge;

        /// <summary>
        /// Pulser and Wedge must be non-null on this side, since their Equals is called directly. A
        /// null on the other side gives false.
        /// </summary>
        public bool Equals(ConventionalProbeSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Pulser.Equals(other.Pulser) &&
                   Wedge.Equals(other.Wedge) &&
                   ProbeType == other.ProbeType &&
                   IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
