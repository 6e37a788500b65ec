/*
 * Describes one connector: an identifier, a pulse-safety flag, a pulser polarity, and the
 * phased-array and conventional probe assemblies attached to it. Equality is decided on all of
 * these.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R48.Setup.Conventional;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        public bool PulseSafety;
        public PulserPolarity PulserPolarity;
        
        /// <summary>
        /// Both assembly lists start empty; Equals passes them to SequenceEqual, so neither may be
        /// set to null on either object being compared.
        /// </summary>
        public List<PhasedArrayProbeAssemblySetup> PhasedArrayProbeAssemblySetups = new List<PhasedArrayProbeAssemblySetup>();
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

            // The three scalar fields are tested first and && stops at a mismatch, so the assembly
            // lists are walked, in order and with each assembly's own Equals, only when those
            // agree.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   PulserPolarity == other.PulserPolarity &&
                   PhasedArrayProbeAssemblySetups.SequenceEqual(other.PhasedArrayProbeAssemblySetups) &&
                   ConventionalProbeAssemblySetups.SequenceEqual(other.ConventionalProbeAssemblySetups);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayConnectorSetup);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
