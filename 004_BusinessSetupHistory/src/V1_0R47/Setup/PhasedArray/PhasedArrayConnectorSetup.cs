/*
 * Holds one connector's identifier, pulse-safety flag and pulser polarity, plus the phased array
 * and conventional probe assemblies attached to it, and gives the connector value equality. Both
 * assembly lists start empty rather than null. Equality walks each list in order through the
 * assemblies' own Equals, so the same assemblies listed in another order make two connectors
 * unequal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using SetupHistoryConverter;
using BusinessSetupHistory.V1_0R47.Setup.Conventional;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        #region Fields

        public uint Identifier;
        public bool PulseSafety;
	    public PulserPolarity PulserPolarity;
        public List<PhasedArrayProbeAssemblySetup> PhasedArrayProbeAssemblySetups = new List<PhasedArrayProbeAssemblySetup>();
	    public List<ConventionalProbeAssemblySetup> ConventionalProbeAssemblySetups = new List<ConventionalProbeAssemblySetup>();

	    #endregion

        #region Equatable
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

            // Both assembly lists must be non-null on each side, because SequenceEqual throws on a
            // null argument instead of returning false.
            return Identifier == other.Identifier &&
                PulseSafety.Equals(other.PulseSafety) && PulserPolarity == other.PulserPolarity &&
                PhasedArrayProbeAssemblySetups.SequenceEqual(other.PhasedArrayProbeAssemblySetups) &&
                ConventionalProbeAssemblySetups.SequenceEqual(other.ConventionalProbeAssemblySetups);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayConnectorSetup);
        }

        //When overriding Equals(), have to override GetHashCode()
        public override int GetHashCode()
        {
            // One constant for every instance keeps hashing consistent with Equals, which compares
            // nested lists.
            return 0;
        }

        #endregion
    }
}
