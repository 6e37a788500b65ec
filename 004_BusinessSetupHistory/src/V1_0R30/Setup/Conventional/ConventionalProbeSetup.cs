/*
 * Groups a conventional probe's transducer, wedge, configuration type and integrated-wedge flag,
 * and compares two probes by handing the transducer and wedge to their own types' equality.
 */
using System;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup.Conventional
{
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        public ProbeConfigurationType ProbeConfigurationType;
        /// <summary>
        /// Also compared, so two probes with equal parts still differ if only one has the wedge
        /// built in.
        /// </summary>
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

            // Pulser and Wedge may be null on either instance, so a null on one side only
            // matches a null on the other.
            return object.Equals(Pulser, other.Pulser)
                   && object.Equals(Wedge, other.Wedge)
                   && ProbeConfigurationType == other.ProbeConfigurationType
                   && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(Object other)
        {
            var otherConventionalProbeSetup = other as ConventionalProbeSetup;
            // The as-cast gives null for any other type, so comparing with a non-probe object
            // returns false rather than throwing.
            return  otherConventionalProbeSetup!= null && Equals(otherConventionalProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
