/*
 * Groups a transducer, a wedge, the probe type and an integrated-wedge flag, and counts two probes
 * as equal when all four match, leaving the transducer and wedge to their own value equality.
 */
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
        /// Pulser and Wedge may be null on either side; two nulls count as equal.
        /// </summary>
        public bool Equals(ConventionalProbeSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // object.Equals calls through the Equals(object) overrides of
            // ConventionalTransducerSetup and ConventionalWedgeSetup, so their field-by-field and
            // tolerance rules decide these two terms.
            return object.Equals(Pulser, other.Pulser) &&
                   object.Equals(Wedge, other.Wedge) &&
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
