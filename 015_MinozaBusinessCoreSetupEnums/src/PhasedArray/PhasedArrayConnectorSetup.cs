using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
    /// <summary>
    /// Saved connector with the phased array and conventional probe assemblies attached to it.
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        /// <summary>
        /// Gets or sets the identifier (a positif integer).
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Gets or sets the pulse safety.
        /// </summary>
        public bool PulseSafety;

        /// <summary>
        /// Gets or sets the pulser polarity.
        /// </summary>
        public PulserPolarity PulserPolarity;

        /// <summary>
        /// Gets or sets the phased array probe.
        /// </summary>
        public List<PhasedArrayProbeAssemblySetup> PhasedArrayProbeAssemblySetups = new List<PhasedArrayProbeAssemblySetup>();

        /// <summary>
        /// Gets or sets the conventional probe.
        /// </summary>
        public List<ConventionalProbeAssemblySetup> ConventionalProbeAssemblySetups = new List<ConventionalProbeAssemblySetup>();

        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both assembly lists compare in order, so the same probes attached in another order
            // are unequal. Both lists must be non-null; they start empty, but the public fields
            // can be reassigned.
            return Identifier == other.Identifier
                && PulseSafety == other.PulseSafety
                && PulserPolarity == other.PulserPolarity
                && PhasedArrayProbeAssemblySetups.SequenceEqual(other.PhasedArrayProbeAssemblySetups)
                && ConventionalProbeAssemblySetups.SequenceEqual(other.ConventionalProbeAssemblySetups);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayConnectorSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals but puts every connector in one bucket.
            return 0;
        }
    }
}
