namespace BusinessSetupHistory.V1_0R48.Setup.Conventional
{
    using System;
    using Enums;

    /// <summary>
    /// Setup for a conventional probe
    /// </summary>
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ConventionalProbeSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Pulser and Wedge may be null on either side; two nulls count as equal.
            // ProbeConfigurationType and IsIntegratedWedge must match exactly.
            return object.Equals(Pulser, other.Pulser) &&
                   object.Equals(Wedge, other.Wedge) &&
                   ProbeConfigurationType.Equals(other.ProbeConfigurationType) &&
                   IsIntegratedWedge.Equals(other.IsIntegratedWedge);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return other is ConventionalProbeSetup setup && Equals(setup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Setup for a conventional transducer attached to a wedge
        /// </summary>
        public ConventionalTransducerSetup Pulser;

        /// <summary>
        /// Setup for a conventional wedge
        /// </summary>
        public ConventionalWedgeSetup Wedge;

        /// <summary>
        /// The type of probe to be used (possible values of <see cref="ProbeConfigurationType"/>)
        /// </summary>
        public ProbeConfigurationType ProbeConfigurationType;

        /// <summary>
        /// The wedge is integrated
        /// </summary>
        public bool IsIntegratedWedge;
    }
}
