/*
 * Groups a conventional probe's transducer, wedge, probe type and integrated-wedge flag. Its value
 * equality hands the transducer and wedge to those types' own comparisons.
 */
using System;
using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup.Conventional
{
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        /// <summary>
        /// Compared through Object.Equals, which ends in ConventionalTransducerSetup's Equals when
        /// both sides are set.
        /// </summary>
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

            // Pulser and Wedge may be null on either side; two nulls count as equal. ProbeType and
            // IsIntegratedWedge compare exactly.
            return object.Equals(Pulser, other.Pulser)
                   && object.Equals(Wedge, other.Wedge)
                   && ProbeType == other.ProbeType
                   && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            // A null or foreign-typed argument becomes null here and returns false before the
            // typed comparison runs.
            var conventionalProbeSetup = other as ConventionalProbeSetup;

            return conventionalProbeSetup != null && Equals(conventionalProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
