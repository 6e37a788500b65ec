namespace BusinessSetupHistory.V1_0R48.Setup.Conventional
{
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using BaseUtil.Net.Math;

    /// <summary>
    /// Setup for the conventional technology settings
    /// </summary>
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="ConventionalTechnologySetup"/> class
        /// </summary>
        public ConventionalTechnologySetup()
        {
            // The constructor creates the list so that Equals can call SequenceEqual on it. If the
            // list is replaced with null, the comparison throws.
            ProbeAssemblies = new List<ConventionalProbeAssemblySetup>();
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // PulserVoltage is checked first, within 1e-14. The assemblies are then compared in
            // list order, so reordering them alone counts as a change.
            return Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                && ProbeAssemblies.SequenceEqual(other.ProbeAssemblies);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// List of <see cref="ConventionalProbeAssemblySetup"/> settings
        /// </summary>
        public List<ConventionalProbeAssemblySetup> ProbeAssemblies;

        /// <summary>
        /// The excitation voltage used by the pulser to generate the ultrasonic signal, expressed in volt (V)
        /// </summary>
        public double PulserVoltage;
    }
}
