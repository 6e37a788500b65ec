using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.Conventional
{
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        public Enums.ProbeConfigurationType ProbeConfigurationType;
        public bool IsIntegratedWedge;

        public bool Equals(ConventionalProbeSetup other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            // Pulser and Wedge may be null on either side; two nulls count as equal.
            // ProbeConfigurationType and IsIntegratedWedge compare exactly.
            return object.Equals(Pulser, other.Pulser)
                   && object.Equals(Wedge, other.Wedge)
                   && ProbeConfigurationType == other.ProbeConfigurationType
                   && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            return other is ConventionalProbeSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
