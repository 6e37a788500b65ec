/*
 * Gives a conventional probe value-style equality. The typed Equals compares the pulser and wedge
 * through their own Equals, and the configuration type and integrated-wedge flag exactly. The
 * object overload delegates to it for any ConventionalProbeSetup argument.
 */
using System;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.Conventional
{
    /// <summary>
    /// Transducer, wedge and configuration of one conventional probe.
    /// </summary>
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        public ProbeConfigurationType ProbeConfigurationType;
        public bool IsIntegratedWedge;

        public bool Equals(ConventionalProbeSetup other)
        {
            // The class defines no == operator, so this is a reference check that only catches a
            // null argument.
            if (other == null)
            {
                return false;
            }

            // The same instance matches at once, before any field is compared.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Pulser and Wedge may be null on either side; two nulls count as equal.
            return object.Equals(Pulser, other.Pulser) &&
                   object.Equals(Wedge, other.Wedge) &&
                   ProbeConfigurationType == other.ProbeConfigurationType &&
                   IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            // "as" yields null for an argument of another type, so such an argument gives false
            // instead of throwing a cast exception.
            ConventionalProbeSetup otherSetup = other as ConventionalProbeSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
