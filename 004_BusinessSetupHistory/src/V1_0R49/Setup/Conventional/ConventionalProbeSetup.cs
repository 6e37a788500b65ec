/*
 * Describes a conventional probe as a transducer, a wedge, a configuration type and an
 * integrated-wedge flag, with value equality across all four.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Conventional
{
    using BusinessSetupHistory.V1_0R49.Setup.Enums;
    using System;

    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        public ProbeConfigurationType ProbeConfigurationType;
        public bool IsIntegratedWedge;

        /// <summary>
        /// The Pulser and Wedge comparisons end in the Equals overrides of
        /// ConventionalTransducerSetup and ConventionalWedgeSetup.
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

            // Pulser and Wedge may be null on either side; two nulls count as equal.
            return object.Equals(this.Pulser, other.Pulser) &&
                   object.Equals(this.Wedge, other.Wedge) &&
                   this.ProbeConfigurationType == other.ProbeConfigurationType &&
                   this.IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            // The pattern test rejects null and other types before the typed Equals runs. A
            // derived instance still passes and is compared on these four fields only.
            return other is ConventionalProbeSetup probeSetup && this.Equals(probeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
