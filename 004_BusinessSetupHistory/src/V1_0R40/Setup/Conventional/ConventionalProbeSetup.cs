/*
 * Describes a conventional probe as a transducer, a wedge, a configuration type and an
 * integrated-wedge flag, compared by value. Equality goes into the transducer and wedge setups
 * through their own Equals(object) overrides.
 */
using System;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup.Conventional
{
    public class ConventionalProbeSetup: IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        
        public ProbeConfigurationType ProbeConfigurationType;
        public bool IsIntegratedWedge;

        /// <summary>
        /// Both checks run before any field is read: null is never equal, and the same instance is
        /// equal without visiting nested setups.
        /// </summary>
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

            // Pulser and Wedge may be null on either instance; two nulls compare equal,
            // and a null on only one side compares false.
            return object.Equals(Pulser, other.Pulser)
                   && object.Equals(Wedge, other.Wedge)
                   && ProbeConfigurationType == other.ProbeConfigurationType
                   && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            // Any object that is not a ConventionalProbeSetup, null included, casts to null and
            // compares false.
            ConventionalProbeSetup otherInstrumentalCapabilitiesSetup = other as ConventionalProbeSetup;
            return otherInstrumentalCapabilitiesSetup != null && Equals(otherInstrumentalCapabilitiesSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
