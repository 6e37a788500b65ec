/*
 * Ties a conventional transducer and wedge to a probe configuration type and an integrated-wedge
 * flag, with value equality over those four fields. The nested transducer and wedge are compared
 * by their own Equals, so their approximate tolerances also apply to this comparison.
 */
using System;
using BusinessSetupHistory.V1_0R41.Setup.Enums;

namespace BusinessSetupHistory.V1_0R41.Setup.Conventional
{
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        public ProbeConfigurationType ProbeConfigurationType;
        public bool IsIntegratedWedge;

        #region IEquatable<ConventionalProbeSetup>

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
            return object.Equals(Pulser, other.Pulser)
                    && object.Equals(Wedge, other.Wedge)
                    && ProbeConfigurationType == other.ProbeConfigurationType
                    && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        #endregion

        #region Overrides

        public override bool Equals(object other)
        {
            // Null and objects of other types fail the pattern match and compare unequal without
            // reaching the typed Equals.
            return (other is ConventionalProbeSetup configurationSetup) && Equals(configurationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

    }
}
