/*
 * Groups the phased-array and conventional probe assemblies attached to one connector Identifier,
 * together with its pulse safety and pulser polarity settings. PhasedArrayTechnologySetup holds
 * these in order and compares them element by element through Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R49.Setup.Conventional;
using BusinessSetupHistory.V1_0R49.Setup.Enums;

namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        /// <summary>
        /// Both assembly lists start empty, so Equals can call SequenceEqual on them as long as no
        /// caller assigns null.
        /// </summary>
        public List<PhasedArrayProbeAssemblySetup> PhasedArrayProbeAssemblySetups = new List<PhasedArrayProbeAssemblySetup>();
        public List<ConventionalProbeAssemblySetup> ConventionalProbeAssemblySetups = new List<ConventionalProbeAssemblySetup>();
        public bool PulseSafety;
        public PulserPolarity PulserPolarity;

        #region Equality Members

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

            // The assembly lists compare in order using each assembly's own Equals. The same
            // assemblies in a different order make the connectors unequal.
            return Identifier == other.Identifier &&
                PulseSafety == other.PulseSafety &&
                PulserPolarity == other.PulserPolarity &&
                PhasedArrayProbeAssemblySetups.SequenceEqual(other.PhasedArrayProbeAssemblySetups) && ConventionalProbeAssemblySetups.SequenceEqual(other.ConventionalProbeAssemblySetups);
        }

        public override bool Equals(object other)
        {
            // A non-connector argument becomes null, which the typed overload rejects.
            return Equals(other as PhasedArrayConnectorSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash puts every instance in the same bucket, which keeps equal connectors
            // hashing alike under the value-based Equals.
            return 0;
        }

        #endregion
    }
}
