/*
 * Describes a conventional probe as a pulser, a wedge, a configuration type and an
 * integrated-wedge flag, with value equality over those four. The typed Equals rejects null and
 * accepts the same instance. It then compares pulser and wedge through their own Equals and the
 * two plain fields directly.
 */
using BusinessSetupHistory.V1_0R38.Setup.Enums;
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R38.Setup.Conventional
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Pulser and Wedge may be null on either side; two nulls count as equal.
            var comparison = object.Equals(Pulser, other.Pulser) &&
                             object.Equals(Wedge, other.Wedge) &&
                             ProbeConfigurationType == other.ProbeConfigurationType &&
                             IsIntegratedWedge == other.IsIntegratedWedge;
            return comparison;
        }

        public override bool Equals(object other)
        {
            var otherConventionalProbeSetup = other as ConventionalProbeSetup;
            // The as cast yields null for a null argument or any other type, so both return false
            // before the typed Equals runs.
            return otherConventionalProbeSetup != null && Equals(otherConventionalProbeSetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            // Returns object's reference-based hash, which does not depend on the four compared
            // fields.
            return base.GetHashCode();
        }
    }
}
